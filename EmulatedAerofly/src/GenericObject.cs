/*
 * Reads, edits and writes a bracketed text format in which each node is written as
 * <[type][name][value] children >. Every node keeps its type, name and value, an ordered list of
 * children with parent links, and seven slots of surrounding text, so a parsed file can be written
 * back with its layout intact. FromFile and FromFileContent feed text line by line to FromReader,
 * which builds the tree. CompileToString turns it back into text, and Save writes that text to
 * disk. The other methods search, rename, mirror, move and normalize nodes in place, or rebuild an
 * object's parameters from template files. Children should join a node through Add or Insert,
 * because those calls set the parent link that mirroring, renaming and graphics lookup follow
 * upward.
 */
using OpenTK;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.Serialization;

namespace EmulatedAerofly
{
	/// <summary>
	/// One node of the tree; enumerating it walks its direct children in list order.
	/// </summary>
	[Serializable()] 
	public class GenericObject : System.Collections.IEnumerable
	{
		[System.ComponentModel.Browsable(false)]
		public int ID { get; set; }
		/// <summary>
		/// Not shown in property grids; an object's Name child usually supplies it, as the getter
		/// below resolves.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string DisplayName
		{
			// A leaf shows its own name. A node with children shows the value of its first child
			// named "Name", and falls back to its own name, so <[string8][object][airfoil]
			// <[string8][Name][Airfoil]>> displays as "Airfoil".
			get
			{
				if (!HasChildren)
					return Name;
				foreach (GenericObject obj in this)
					if (obj.Name == "Name")
						return obj.Value;
				return Name;
			}
			// Writes to the same place the getter reads: the first "Name" child when one exists,
			// otherwise the node's own name field.
			set
			{
				if (!HasChildren) {
					name = value;
					return;
				}
				foreach (GenericObject obj in this) {
					if (obj.Name == "Name") {
						obj.Value = value;
						return;
					}
				}
				name = value;
			}
		}
		/// <summary>
		/// Set by Add, Insert, the parent constructors and SyncTo. It is null for the object
		/// FromReader returns and for nodes built with the plain constructor.
		/// </summary>
		private GenericObject parent;
		/// <summary>
		/// Only FromReader sets these four. Lines count from zero, and CodeLineEnd is one past the
		/// line holding '&gt;'. Nodes built in code keep 0 and 0, so FindLine never matches them.
		/// </summary>
		public int CodeLineStart { get; private set; }
		public int CodeLineEnd { get; private set; }
		public int CodeCaretStart { get; private set; }
		public int CodeCaretEnd { get; private set; }
		private string name;
		private string type;
		private string value;
		/// <summary>
		/// Slot 0 is text before '&lt;', slot 1 is text before the type bracket, and slots 2 and 3
		/// are text between brackets. Slot 4 runs from after the value to the first line break,
		/// slot 5 is text after the last child up to '&gt;', and slot 6 is the rest of the line
		/// after '&gt;'. Initialize replaces this array with seven empty strings.
		/// </summary>
		private string[] comment = new string[7];
		private List<GenericObject> parameters;
		
		/// <summary>
		/// Only Initialize assigns it here. When true, CompileToString emits nothing for the node,
		/// and a virtual constant hands over its own value during virtual value lookup.
		/// </summary>
		private bool isvirtual;
		
		/// <summary>
		/// Index of the slot that holds the text following '&gt;' on the same line, including its
		/// line break.
		/// </summary>
		public static readonly int IndexCommentInline = 6;
		
		public static string[] Rotatables = new string[] { "rigidbody" };
		public static string[] Formatables = new string[] { "aerofuselage", "aerowing" };
		
		/// <summary>
		/// Type names from the first bracket. Normalize, Invert and Reverse act only on a node
		/// whose type is in this list, and leave others unchanged.
		/// </summary>
		public static string[] Normalizables = new string[]
		{
			"float64",
			"tmvector2d",
			"tmvector3d",
			"tmvector4d",
			"tmmatrix3d",
			"tmmatrix4d",
			"float64array",
			"bool",
			"tmstring",
			"vector2_float64",
			"vector3_float64",
			"vector4_float64",
			"matrix3_float64",
			"matrix4_float64"
		};

		public static string[] Invertables = new string[]
		{
			"float64",
			"tmvector2d",
			"tmvector3d",
			"tmvector4d",
			"tmmatrix3d",
			"tmmatrix4d",
			"bool",
			"vector2_float64",
			"vector3_float64",
			"vector4_float64",
			"matrix3_float64",
			"matrix4_float64"
		};
		
		public static string[] Reversables = new string[]
		{
			"float64array",
			"uint32array",
			"uint32tmarray",
			"float64tmarray",
			
			"matrix3_float64",
			"matrix4_float64"
		};
		
		public static string[] AngleInformationCarrier = new string[] {
			"float64",
			"tmvector2d",
			"tmvector3d",
			"tmvector4d",
			"tmmatrix3d",
			"tmmatrix4d",
			"vector2_float64",
			"vector3_float64",
			"vector4_float64",
			"matrix3_float64",
			"matrix4_float64"
		};
		
		public static string[] MessageSenders = new string[] {
			"output",
			"output_free",
			"input_button",
			"input_button_rocker",
			"input_knob"
		};
		
		/// <summary>
		/// Object class names, compared against the value bracket, which is where GetObjectType
		/// finds the class of an object node.
		/// </summary>
		public static string[] Outputters = new string[] {
			"accelerometer",
			"airfoil",
			"airspeed_indicator",
			"airdata_computer",
			"altimeter",
			"attitude_indicator",
			"auto_brake",
			"auto_spoiler",
			"autopilot",
			"autopilot_advanced",
			"balance_indicator",
			"clamp",
			"clock",
			"constant",
			"control_input",
			"control_input_binary",
			"control_input_cyclic",
			"control_input_pair",
			"copilot",
			"countdown",
			"differentiator",
			"driveshaft",
			"display_a320",
			"display_b747",
			"display_c90gtx",
			"display_learjet45",
			"dme_transceiver",
			"event_demultiplexer",
			"event_pulse",
			"event_sound",
			"fixedbody",
			"flight_controller",
			"flight_controller_f18",
			"flybarless",
			"gear",
			"governor",
			"graphics_animation_display",
			"graphics_color",
			"graphics_degrees_from_north",
			"graphics_drum_gauge",
			"graphics_equal",
			"graphics_flasher",
			"graphics_input",
			"graphics_input_color",
			"graphics_input_orientation",
			"graphics_input_text",
			"graphics_mapping",
			"graphics_mapping_linear",
			"graphics_mix",
			"graphics_multiplexer",
			"graphics_product",
			"graphics_ramp",
			"graphics_rotation",
			"graphics_sec_to_hms",
			"graphics_text_index",
			"graphics_translation",
			"ground_sensor",
			"gyrolinear",
			"heading_indicator",
			"inertial_reference",
			"input_button",
			"input_discrete",
			"input_knob",
			"integral",
			"integrator",
			"linear_interpolation",
			"logic_and",
			"logic_greater",
			"logic_equal",
			"logic_greater",
			"logic_or",
			"magnetic_compass",
			"maximum",
			"minimum",
			"mixlinear",
			"multiplexer",
			"nav_receiver",
			"netto_variometer",
			"output",
			"pitot_tube",
			"polynomial",
			"product",
			"propeller",
			"propellergraphics",
			"radar_altimeter",
			"rigidbody",
			"servoclassic",
			"servolinear",
			"soundinput",
			"soundmapping",
			"soundmultiply",
			"stopwatch",
			"sum",
			"temperature_sensor",
			"terrain_warning",
			"transponder",
			"turn_coordinator",
			"variable",
			"vertical_speed_indicator",
			"wheelhull2",
			"wheelhull",
			"needle",
			"yaw_damper",
			"yawstring"
	};
		
		public static string[] OutputIDs = new string[]
		{
		"balance_indicator",
		"magnetic_compass",
		"event_sound",
		"fixedbody",
		"rigidbody",
		"input_button",
		"input_knob",
		"output",
		"propeller",
		"terrain_warning",
		"wheelhull2",
		"wheelhull",
		"needle",
		"yawstring"
	};

		/// <summary>
		/// Starts detached with empty fields and an empty child list.
		/// </summary>
		public GenericObject()
		{
			parent = null;
			Initialize();
		}
		/// <summary>
		/// Turns on the wing station repair inside InsertToTemplates.
		/// </summary>
		private static readonly bool autoFix = true;
		
		/// <summary>
		/// Only sets the parent link and does not put the node in the parent's list. FromReader
		/// relies on this: a node joins its parent only when its '&gt;' is read, so an unclosed
		/// '&lt;' never shows up as a child.
		/// </summary>
		public GenericObject(ref GenericObject parent): this()
		{
		 	this.parent = parent;
		}
		/// <summary>
		/// Builds layout for generated trees. The child starts with indent spaces and ends with a
		/// line break, and it joins the parent. The parent gets a line break after its value and
		/// indent minus four spaces before its '&gt;', so with indent 8 a child compiles as eight
		/// spaces plus "&lt;...&gt;\n" and the parent closes with "    &gt;".
		/// </summary>
		public GenericObject(ref GenericObject parent, int indent):
		 this(ref parent)
		{
			comment[0] = "";
			for (int i = 0; i < indent; i++)
				comment[0] += " ";
			comment[4] = "";
			comment[6] = "\n";
			parent.Add(this);
			parent.comment[5] = "";
			parent.comment[4] = "\n";
			for (int i = 0; i < indent-4; i++)
				parent.comment[5] += " ";
		}
		/// <summary>
		/// The new leaf starts on a new line, indented four spaces. Its slots 4 to 6 stay empty, so
		/// its '&gt;' follows the value directly and the next sibling continues on the same line.
		/// </summary>
		public GenericObject AddIndentedParameter(string type, string name, string value)
		{
			GenericObject obj = new GenericObject();
			obj.Type = type;
			obj.Name = name;
			obj.Value = value;
			obj.Comment[0] = "\n    ";
			Add(obj);
			return obj;
		}
		/// <summary>
		/// Every slot starts as an empty string, so the parser can append to it and CompileToString
		/// adds nothing for an untouched slot.
		/// </summary>
		private void Initialize()
		{
			name = "";
			type = "";
			value = "";
			isvirtual = false;
			parameters = new List<GenericObject>();
			comment = new string[] { "", "", "", "", "", "", "" };
		}
		/// <summary>
		/// Parses the text and reconciles this node's children with the parsed object's children;
		/// the node's own type, name and value are not touched. The branch depends on the child
		/// counts: more parsed children match by name and append the rest, fewer match by name and
		/// drop the unmatched, and equal counts pair children by position.
		/// </summary>
		public void UpdateFromText(string text)
		{
			GenericObject obj = FromFileContent(text);
			if (obj.parameters.Count > this.parameters.Count) {
				// Each existing child is used at most once, so repeated names pair up in order:
				// the first parsed "X" syncs into the first existing "X", the second into the
				// second.
				List<GenericObject> usedparams = new List<GenericObject>();
				List<GenericObject> notfoundparams = new List<GenericObject>();
				
				foreach (GenericObject targetparam in obj) {
					bool found = false;
					foreach (GenericObject param in this) {
						if (!usedparams.Contains(param) && param.name == targetparam.name) {
							usedparams.Add(param);
							found = true;
							SyncParameters(targetparam, param);
							break;
						}
					}
					if (!found)
						notfoundparams.Add(targetparam);
				}
				
				// Add moves the unmatched parsed children under this node, after the existing
				// ones.
				foreach (GenericObject genericObject in notfoundparams)
					this.Add(genericObject);
				
			} else if (obj.parameters.Count < this.parameters.Count) {
				List<GenericObject> notfoundobjects = new List<GenericObject>();
				foreach (GenericObject param in this) {
					bool found = false;
					// No used-list here, so two existing children with the same name can both take
					// their data from the same parsed child.
					foreach (GenericObject targetparam in obj) {
						if (param.name == targetparam.name) {
							found = true;
							SyncParameters(targetparam, param);
							break;
						}
					}
					if (!found) {
						notfoundobjects.Add(param);
					}
				}
				
				foreach (GenericObject genericObject in notfoundobjects)
					this.Remove(genericObject);
			} else {
				// Pairing by position means a renamed child keeps its place and takes the new
				// name.
				for (int i = 0; i < this.parameters.Count; i++) {
					SyncParameters(obj.parameters[i], this.parameters[i]);
				}
			}
		}
		/// <summary>
		/// Copies the three fields and assigns the comment array by reference, so both nodes share
		/// one layout array afterwards. Children are not copied.
		/// </summary>
		public void SyncParameters(GenericObject paramIn, GenericObject paramOut)
		{
			paramOut.Value = paramIn.value;
			paramOut.Type = paramIn.type;
			paramOut.Name = paramIn.name;
			paramOut.Comment = paramIn.comment;
		}
		/// <summary>
		/// Copies the fields and slot texts element by element, then recurses into children with
		/// equal names. Children present only in the source are not added. With duplicate names,
		/// every matching target merges every matching source in turn, so the last source wins.
		/// </summary>
		public void MergeFrom(GenericObject source)
		{
			this.name = source.name;
			this.type = source.type;
			this.value = source.value;
			if (source.comment != null) {
				source.comment.CopyTo(this.comment, 0);
			}
			
			if (source.HasChildren && this.HasChildren) {
				for (int j = 0; j < source.parameters.Count; j++) {
					for (int i = 0; i < this.parameters.Count; i++) {
						if (this.parameters[i].Name == source.parameters[j].Name){
							this.parameters[i].MergeFrom( source.parameters[j] );
						}
					}
				}
			}
		}
		/// <summary>
		/// Replaces the child list with deep copies of the source's children, but only when the
		/// source has children; otherwise the existing children stay. The slot texts are copied
		/// element by element, so the arrays stay separate.
		/// </summary>
		public void SyncFrom(GenericObject source)
		{
			this.name = source.name;
			this.type = source.type;
			this.value = source.value;
			if (source.HasChildren){
				this.parameters = new List<GenericObject>();
				for (int i = 0; i < source.parameters.Count; i++) {
					this.Add(source.parameters[i].Copy);
				}
			}
			if (source.comment != null) {
				source.comment.CopyTo(this.comment, 0);
			}
		}
		/// <summary>
		/// The copy keeps this object's parent reference but is not in the parent's list. Child
		/// copies are added through Add, so their parent is copy.
		/// </summary>
		public void SyncTo(ref GenericObject copy)
		{
			copy.name = this.name;
			copy.type = this.type;
			copy.value = this.value;
			copy.parent = this.parent;
			// Without children on this side, copy keeps its own list, which is empty when Copy
			// created it.
			if (this.HasChildren){
				copy.parameters = new List<GenericObject>();
				for (int i = 0; i < this.parameters.Count; i++) {
					copy.Add(this.parameters[i].Copy);
				}
			}
			if (this.comment != null) {
				this.comment.CopyTo(copy.comment, 0);
			}
		}
		/// <summary>
		/// Character-level parser for the bracket tree. It keeps every character outside the
		/// brackets in a comment slot, so CompileToString reproduces the source layout. '&lt;'
		/// opens a child of the current object. Successive '[' groups fill type, then name, then
		/// value. '&gt;' closes the object and attaches it to its parent. The parser returns the
		/// first top-level object, and throws an ArgumentException on an unmatched '&gt;'.
		/// </summary>
		private static GenericObject FromReader(
			Func<string> ReadLine,
			Func<bool> NotEndOfStream,
			string path_debug_info)
		{
			// A synthetic root. Top-level objects become its children, and at the end the first
			// one is detached and returned.
			GenericObject current = new GenericObject();
			// The most recently closed object. Text after its '>' belongs in its slot 6, even
			// though current has already moved back to the parent.
			GenericObject current_return = null;
			// The bracket flags mark which bracket is open. The finished flags mark which fields
			// are done, so each '[' goes to the next field in the order type, name, value.
			bool bracket_type = false;
			bool bracket_name = false;
			bool bracket_value = false;
			bool finished_name = false;
			bool finished_type = false;
			bool finished_value = false;
			StringBuilder sb_name = new StringBuilder();
			StringBuilder sb_type = new StringBuilder();
			StringBuilder sb_value = new StringBuilder();
			StringBuilder sb_comment = new StringBuilder();
			// The slot that receives text outside brackets. At 0 or 5 the text is buffered
			// instead, because it belongs to whatever follows: the next child's slot 0, or this
			// object's slot 5.
			int comment = 0;
			int linenr = 0;
			while (NotEndOfStream()) {
				string lineString = ReadLine();
				// Line breaks are stripped and exactly one '\n' is appended, so every line reaches
				// the newline branch once, whatever line ending the source used.
				lineString = lineString.Replace("\r\n", "");
				lineString = lineString.Replace("\r", "");
				lineString = lineString.Replace("\n", "");
				lineString += "\n";
				// Reset on each line. After '//' outside a value bracket, the rest of the line is
				// kept as text and brackets in it are ignored.
				bool inComment = false;
				for (int line_index = 0; line_index < lineString.Length; line_index++) {
					char c = lineString[line_index];
					// Inside a value bracket '//' is data, so a value containing it is not cut
					// off.
					if (c == '/' && line_index+1 < lineString.Length && lineString[line_index+1] == '/' && !bracket_value)
						inComment = true;
					if (c == '<' && !inComment) {
						// The new node gets a parent link now and joins the parent's list only at
						// its '>'.
						current = new GenericObject(ref current);
						current.CodeLineStart = linenr;
						current.CodeCaretStart = line_index;
						finished_name = false;
						finished_type = false;
						bracket_type = false;
						bracket_name = false;
						bracket_value = false;
						finished_value = false;
						// Text gathered since the previous object's line ended becomes this
						// object's leading slot.
						current.Comment[0] = sb_comment.ToString();
						sb_comment.Clear();
						comment = 1;
					} else if (c == '[' && !inComment) {
						if (!finished_type)
							bracket_type = true;
						else if (!finished_name)
							bracket_name = true;
						else if (!finished_value)
							bracket_value = true;
					} else if (c == ']' && !inComment) {
						// Every ']' moves the slot on, so after the type, name and value brackets
						// the counter is 2, 3 and then 4.
						comment++;
						if (bracket_type) {
							current.Type = sb_type.ToString();
							sb_type.Clear();
							finished_type = true;
						} else if (bracket_name) {
							current.Name = sb_name.ToString();
							sb_name.Clear();
							finished_name = true;
						} else if (bracket_value) {
							current.Value = sb_value.ToString();
							sb_value.Clear();
							finished_value = true;
						}
						bracket_type = false;
						bracket_name = false;
						bracket_value = false;
					} else if (c == '>' && !inComment) {
						comment = 6;
						// The outermost object has no parent. A '>' that would close it means the
						// brackets are unbalanced, and the caller gets the exception.
						if (current.Parent == null) {
							throw new ArgumentException(
							                            "The file " + path_debug_info +
							                            " could not be read. In line " + (linenr + 1).ToString() +
							                            " this program threw an error whist reading the file.");
						}
						// Text since the last child ended, or since slot 4's line break, becomes
						// the text before '>'.
						current.Comment[5] = sb_comment.ToString();
						current.Parent.Add(current);
						sb_comment.Clear();
						// One past the closing line, which gives FindLine a half-open range
						// [start, end).
						current.CodeLineEnd = linenr + 1;
						current.CodeCaretEnd = line_index;
						current_return = current;
						current = current.Parent;
					} else if (c == '\n' && !bracket_value) {
						if (comment == 0 || comment == 5) {
							sb_comment.Append(c);
						} else if (comment == 4) {
							current.Comment[4] += "\n";
							comment++;
						} else if (comment == 6) {
							current_return.Comment[6] += "\n";
							comment = 5;
						} else {
							current.Comment[comment] += "\n";
						}
						inComment = false;
					} else {
						if (bracket_name && !inComment) {
							sb_name.Append(c);
						} else if (bracket_type && !inComment) {
							sb_type.Append(c);
						} else if (bracket_value && !inComment) {
							sb_value.Append(c);
						} else {
							if (comment == 0 || comment == 5)
								sb_comment.Append(c);
							else if (comment == 6)
								current_return.Comment[comment] += c;
							else
								current.Comment[comment] += c;
						}
					}
				}
				linenr++;
			}
			// Inspects whatever is still open at the end, which is the synthetic root when every
			// '<' was closed. If that has no children, the open object's parent is returned, or
			// null when nothing was parsed at all.
			if (!current.HasChildren){
				if (current.Parent != null){
					Console.WriteLine("TmConverter.importFromAf5(): Warning returning current.Parent instead of current.Children!", 5);
					return current.Parent;
				} else {
					return null;
				}
			}
			// With balanced input this is the first top-level object, and later top-level objects
			// are dropped. MultipleFromFileContent avoids that by wrapping the text. Clearing the
			// parent link makes the result a root for FindTopLevelParent.
			current = current.parameters[0];
			current.Parent = null;
			return current;
		}
			
		/// <summary>
		/// Throws ArgumentException for a missing file; otherwise the StreamReader is closed after
		/// parsing. The path only appears in the parser's error message.
		/// </summary>
		public static GenericObject FromFile(string path)
		{
			if (!File.Exists(path))
				throw new ArgumentException("The file could not be opened because it was not found!\n"+path);
			
			using (StreamReader sr = new StreamReader(path)) {
				GenericObject obj = GenericObject.FromReader(sr.ReadLine,
				                                             ()=>
				                                             {
					return !sr.EndOfStream;
				                                             },
				                                             path);
				return obj;
			}
		}

		/// <summary>
		/// FileMode.Create overwrites any existing file. The text is written as UTF-8 with every
		/// '\n' turned into "\r\n". Any exception makes the method return false instead of
		/// throwing.
		/// </summary>
		public bool Save(string path)
		{
			try {
				using (FileStream MyFileStream = new FileStream(path, FileMode.Create)) {
					StreamWriter MyStreamWriter = new StreamWriter(MyFileStream,Encoding.UTF8);
					MyStreamWriter.NewLine = "\r\n";
					MyStreamWriter.Write(
						CompileToString().Replace("\n", "\r\n"));
					MyStreamWriter.Close();
				}
				return true;
			} catch {
				return false;
			}
		}

		/// <summary>
		/// Returns the content of the supplied file. If the supplied file is
		/// multiple GenericObjects after each other it returns MULTIPLE files
		/// </summary>
		public static List<GenericObject> MultipleFromFileContent(ref string fileContent)
		{
			// Wrapping the text in a synthetic file object makes every top-level object its child.
			// FromReader returns that wrapper, so its child list is the answer, and empty content
			// gives an empty list. The returned objects still have the wrapper as parent.
			return FromFileContent(
				"<[file][][]\n" + fileContent + "\n>").parameters;
		}
		
		/// <summary>
		/// Returns the first GenericObject of the supplied string.
		/// Do not use this method if the supplied string contains more
		/// than one file as it will return only the first.
		/// </summary>
		public static GenericObject FromFileContent(string fileContent)
		{
			// Null input gives null. An unmatched '>' still throws, as in FromFile.
			if (fileContent == null) {
				return null;
			}
			try {
				// Tabs become four spaces and all line endings become '\n' before the text is
				// split into lines.
				fileContent = fileContent.Replace("\t", "    ")
					.Replace("\r\n", "\n")
					.Replace("\r", "\n");
			} catch {}
			int linenr = 0;
			string[] lines = fileContent.Split('\n');
			int endLine = lines.Count();
			// Both lambdas share linenr: each read returns the next line and advances it, until
			// every split line has been read.
			return GenericObject.FromReader(
				()=>{ return lines[linenr++]; },
				()=>{ return linenr < endLine; },
				null);
		}
		
		/// <summary>
		/// Direct children are matched by DisplayName first, then each child's subtree is searched
		/// depth-first. The list therefore holds the direct matches, then the deeper ones, and a
		/// matched child's own subtree is searched as well.
		/// </summary>
		public List<GenericObject> FindAll(string name, bool searchChildren)
		{
			List<GenericObject> list = new List<GenericObject>();
			
			foreach (GenericObject param in this.parameters) {
				if (param.DisplayName == name) {
					list.Add(param);
				}
			}
			
			if (searchChildren) {
				foreach (GenericObject param in this.parameters) {
					if (param.HasChildren)
						list.AddRange(param.FindAll(name, searchChildren));
				}
			}
			
			return list;
		}
		
		/// <summary>
		/// A child is listed when DisplayName, type, name and value all equal one of the given
		/// objects. A child equal to two of them appears twice. A null collection gives null rather
		/// than an empty list.
		/// </summary>
		public List<GenericObject> FindAll(IEnumerable<GenericObject> objs, bool searchChildren)
		{
			if (objs == null ) {
				return null;
			}
			List<GenericObject> list = new List<GenericObject>();
			
			foreach (GenericObject source in objs) {
				foreach (GenericObject param in this.parameters) {
					if ( param.DisplayName == source.DisplayName
					    && param.type == source.type
					    && param.name == source.name
					    && param.value == source.value) {
						list.Add(param);
					}
				}
			}
			
			if (searchChildren) {
				foreach (GenericObject param in this.parameters) {
					if (param.HasChildren)
						list.AddRange(param.FindAll(objs, searchChildren));
				}
			}
			
			return list;
		}

		public static GenericObject EmptyTMC()
		{
			GenericObject file = GenericObject.EmptyFile();
			// Built with the indent constructor, so the result compiles as "<[file][][]\n
			// <[object][][]\n        <[int32][ContactNumber][3]>\n...    >\n>". Each leaf sits on
			// its own line, indented eight spaces.
			GenericObject parameter = new GenericObject(ref file, 4);
			parameter.Type = "object";
			parameter.Name = "";
			parameter.Value = "";
			
			GenericObject objContactNumber = new GenericObject(ref parameter, 8);
			objContactNumber.Type = "int32";
			objContactNumber.Name = "ContactNumber";
			objContactNumber.Value = "3";
			
			GenericObject objContactPoint = new GenericObject(ref parameter, 8);
			objContactPoint.Type = "vec32array";
			objContactPoint.Name = "ContactPoint";
			objContactPoint.Value = "(1 0 -1) (0 1 -1) (0 -1 -1)";
			
			GenericObject objContactSize = new GenericObject(ref parameter, 8);
			objContactSize.Type = "float32array";
			objContactSize.Name = "ContactSize";
			objContactSize.Value = " 0.1 0.1 0.1 ";
			
			GenericObject objDisplayName = new GenericObject(ref parameter, 8);
			objDisplayName.Type = "string8";
			objDisplayName.Name = "DisplayName";
			objDisplayName.Value = "";
			
			GenericObject objDescriptionText = new GenericObject(ref parameter, 8);
			objDescriptionText.Type = "string8";
			objDescriptionText.Name = "DescriptionText";
			objDescriptionText.Value = "";
			
			GenericObject objDescriptionTextDE = new GenericObject(ref parameter, 8);
			objDescriptionTextDE.Type = "string8";
			objDescriptionTextDE.Name = "DescriptionTextDE";
			objDescriptionTextDE.Value = "";
			
			GenericObject objDescriptionTextEN = new GenericObject(ref parameter, 8);
			objDescriptionTextEN.Type = "string8";
			objDescriptionTextEN.Name = "DescriptionTextEN";
			objDescriptionTextEN.Value = "";
			
			GenericObject objDescriptionTextES = new GenericObject(ref parameter, 8);
			objDescriptionTextES.Type = "string8";
			objDescriptionTextES.Name = "DescriptionTextES";
			objDescriptionTextES.Value = "";
			
			GenericObject objDescriptionTextFR = new GenericObject(ref parameter, 8);
			objDescriptionTextFR.Type = "string8";
			objDescriptionTextFR.Name = "DescriptionTextFR";
			objDescriptionTextFR.Value = "";
			
			GenericObject objDescriptionTextJP = new GenericObject(ref parameter, 8);
			objDescriptionTextJP.Type = "string8";
			objDescriptionTextJP.Name = "DescriptionTextJP";
			objDescriptionTextJP.Value = "";
			
			GenericObject objScale = new GenericObject(ref parameter, 8);
			objScale.Type = "float64";
			objScale.Name = "Scale";
			objScale.Value = "1.0";
			
			GenericObject objModelRadius = new GenericObject(ref parameter, 8);
			objModelRadius.Type = "float64";
			objModelRadius.Name = "ModelRadius";
			objModelRadius.Value = "1.0";
			
			GenericObject objWingSpan = new GenericObject(ref parameter, 8);
			objWingSpan.Type = "float64";
			objWingSpan.Name = "WingSpan";
			objWingSpan.Value = "1.0";
			
			GenericObject objMass = new GenericObject(ref parameter, 8);
			objMass.Type = "float64";
			objMass.Name = "Mass";
			objMass.Value = "1.0";
			
			GenericObject objMinimumSpeed = new GenericObject(ref parameter, 8);
			objMinimumSpeed.Type = "float64";
			objMinimumSpeed.Name = "MinimumSpeed";
			objMinimumSpeed.Value = "30.0";
			
			GenericObject objMaximumSpeed = new GenericObject(ref parameter, 8);
			objMaximumSpeed.Type = "float64";
			objMaximumSpeed.Name = "MaximumSpeed";
			objMaximumSpeed.Value = "100.0";
			
			GenericObject objNormalSpeedRange = new GenericObject(ref parameter, 8);
			objNormalSpeedRange.Type = "tmvector2d";
			objNormalSpeedRange.Name = "NormalSpeedRange";
			objNormalSpeedRange.Value = "30.0 50.0";
			
			GenericObject objCautionSpeedRange = new GenericObject(ref parameter, 8);
			objCautionSpeedRange.Type = "tmvector2d";
			objCautionSpeedRange.Name = "CautionSpeedRange";
			objCautionSpeedRange.Value = "50.0 100.0";
			
			GenericObject objFlapSpeedRange = new GenericObject(ref parameter, 8);
			objFlapSpeedRange.Type = "tmvector2d";
			objFlapSpeedRange.Name = "FlapSpeedRange";
			objFlapSpeedRange.Value = "25.0 40.0";
			
			GenericObject objAirplane = new GenericObject(ref parameter, 8);
			objAirplane.Type = "bool";
			objAirplane.Name = "Airplane";
			objAirplane.Value = "";
			
			GenericObject objHelicopter = new GenericObject(ref parameter, 8);
			objHelicopter.Type = "bool";
			objHelicopter.Name = "Helicopter";
			objHelicopter.Value = "";
			
			GenericObject objJet = new GenericObject(ref parameter, 8);
			objJet.Type = "bool";
			objJet.Name = "Jet";
			objJet.Value = "";
			
			GenericObject objAerobatic = new GenericObject(ref parameter, 8);
			objAerobatic.Type = "bool";
			objAerobatic.Name = "Aerobatic";
			objAerobatic.Value = "";
			
			GenericObject objGlider = new GenericObject(ref parameter, 8);
			objGlider.Type = "bool";
			objGlider.Name = "Glider";
			objGlider.Value = "";
			
			GenericObject objFlaps = new GenericObject(ref parameter, 8);
			objFlaps.Type = "bool";
			objFlaps.Name = "Flaps";
			objFlaps.Value = "";
			
			GenericObject objGear = new GenericObject(ref parameter, 8);
			objGear.Type = "bool";
			objGear.Name = "Gear";
			objGear.Value = "";
			
			GenericObject objGliderEngine = new GenericObject(ref parameter, 8);
			objGliderEngine.Type = "bool";
			objGliderEngine.Name = "GliderEngine";
			objGliderEngine.Value = "";
			
			GenericObject objRetracts = new GenericObject(ref parameter, 8);
			objRetracts.Type = "bool";
			objRetracts.Name = "Retracts";
			objRetracts.Value = "";
			
			GenericObject objTrueScale = new GenericObject(ref parameter, 8);
			objTrueScale.Type = "bool";
			objTrueScale.Name = "TrueScale";
			objTrueScale.Value = "";
			
			GenericObject objPilot = new GenericObject(ref parameter, 8);
			objPilot.Type = "string8";
			objPilot.Name = "Pilot";
			objPilot.Value = "";
			
			// Leaves have no children, so emptying slots 4 and 5 keeps each leaf's '>' right after
			// its value, and the last leaf ends its line.
			for (int i = 0; i < parameter.parameters.Count; i++) {
				parameter.parameters[i].comment[4] = "";
				parameter.parameters[i].comment[5] = "";
				if (i == parameter.parameters.Count-1) {
					parameter.parameters[i].comment[6] = "\n";
				}
			}
			
			return file;
		}
		public static GenericObject EmptyTMD()
		{
			GenericObject file = GenericObject.EmptyFile();
			// Each child added with indent 8 sets this object's slot 4 back to a line break and
			// slot 5 to four spaces, so the object's '>' closes on its own line.
			GenericObject parameter = new GenericObject(ref file, 4);
			parameter.Type = "modelmanager";
			parameter.Name = "";
			parameter.Value = "";
			
			parameter.comment[4] = "";
			
			GenericObject objDynamicObjects = new GenericObject(ref parameter, 8);
			objDynamicObjects.Type = "pointer_list_tmuniverse";
			objDynamicObjects.Name = "DynamicObjects";
			objDynamicObjects.Value = "";
			objDynamicObjects.comment[6] = "\n";
			
			GenericObject objGraphicObjects = new GenericObject(ref parameter, 8);
			objGraphicObjects.Type = "pointer_list_tmgraphics";
			objGraphicObjects.Name = "GraphicObjects";
			objGraphicObjects.Value = "";
			objGraphicObjects.comment[6] = "\n";
			
			GenericObject objSoundObjects = new GenericObject(ref parameter, 8);
			objSoundObjects.Type = "pointer_list_tmsound";
			objSoundObjects.Name = "SoundObjects";
			objSoundObjects.Value = "";
			objSoundObjects.comment[6] = "\n";
			return file;
		}
		public static GenericObject EmptyControls()
		{
			GenericObject file = GenericObject.EmptyFile();
			GenericObject parameter = new GenericObject(ref file, 4);
			parameter.Type = "modelmanager";
			parameter.Name = "";
			parameter.Value = "";
			
			parameter.comment[4] = "";
			
			GenericObject objControlObjects = new GenericObject(ref parameter, 8);
			objControlObjects.Type = "pointer_list_tmcontrol";
			objControlObjects.Name = "ControlObjects";
			objControlObjects.Value = "";
			objControlObjects.comment[6] = "\n";
			
			return file;
		}
		/// <summary>
		/// Root "file" object. With no children it compiles to "&lt;[file][][]\n&gt;"; the first
		/// indent-4 child empties slot 5 again.
		/// </summary>
		public static GenericObject EmptyFile()
		{
			GenericObject file = new GenericObject();
			file.Type = "file";
			file.Name = "";
			file.Value = "";
			file.comment[5] = "\n";
			return file;
		}

		/// <summary>
		/// For each object one level below the file's top-level children, the parameter list is
		/// rebuilt in the order of its class template, with the object's values written into the
		/// template entries. Objects without children, without a template, or with more parameters
		/// than their template are left as they are.
		/// </summary>
		public static void InsertToTemplates(ref GenericObject file)
		{
			foreach (GenericObject param in file)
				if (param != null && param.HasChildren) {
					foreach (GenericObject child in param) {
						// A graphics_human object keeps its parameters as they are.
						if (child.Value == "graphics_human" || child.Type == "graphics_human")
							continue;
						
						// A deep copy keeps the old parameters after child's list is cleared
						// below.
						GenericObject old = child.Copy;
						// FromTemplate parses the template file on every call, so writing into
						// this list changes no other object.
						List<GenericObject> newObj = GenericObject.StandardParametersForClass(child.GetObjectType());
						if (old.HasChildren && newObj != null && old.parameters.Count <= newObj.Count ) {
							child.parameters.Clear();
							
							// Repeated names are matched by rank. oldIn_i is the rank, counted
							// from 0, of this parameter among same-named old parameters, and it
							// receives the template entry of the same rank.
							for (int i = 0; i < old.parameters.Count; i++) {
								int oldIn_i = -1;
								for (int p = 0; p < old.parameters.Count; p++) {
									if (old.parameters[p].Name == old.parameters[i].Name) {
										oldIn_i++;
										if (old.parameters[p] == old.parameters[i])
											break;
									}
								}
								int nthEqualOld = -1;
								int insertAfter = -1;
								for (int j = 0; j < newObj.Count; j++) {
									if (newObj[j].Name == old.parameters[i].Name) {
										nthEqualOld++;
										// A template entry of lower rank is skipped, but its index
										// is kept, so a surplus repeat can be placed after it.
										if (nthEqualOld != oldIn_i) {
											insertAfter = j;
											continue;
										}
										newObj[j].Value = old.parameters[i].Value;
										if (old.parameters[i].Comment != null)
											old.parameters[i].Comment.CopyTo(newObj[j].Comment, 0);
										// -2 marks that the value went into a template entry.
										insertAfter = -2;
										break;
									}
								}
								// Example: the object has StationY twice and the template once.
								// The first StationY fills the template entry. The second finds
								// only rank 0, so a copy of that entry carrying the second value
								// is inserted right after it.
								if (insertAfter != -2) {
									// No template entry has this name, so the old parameter itself
									// is appended and a console warning names it.
									if (insertAfter == -1) {
										Console.WriteLine("ObjectDispensor: insertToTemplates(): Attribute not found at: " +
										                  old.parameters[i].CompileToString() + " in " + old.GetObjectType(), 5);
										newObj.Add(old.parameters[i]);
									}
									else {
										GenericObject tobeAddedParent = newObj[insertAfter].Parent;
										GenericObject adding = newObj[insertAfter].Copy;
										adding.Parent = tobeAddedParent;
										adding.Value = old.parameters[i].Value;
										if (old.parameters[i].Comment != null)
											old.parameters[i].Comment.CopyTo(adding.Comment, 0);
										// insertAfter is the list index of the last template entry
										// of the same name, so the repeat goes right after it.
										if (insertAfter + 1 < newObj.Count)
											newObj.Insert(insertAfter + 1, adding);
										else newObj.Add(adding);
									}
								}
								
								if (autoFix &&
								    old.GetObjectType() == "aerowing") {
									// Entry count of StationY, which the other station lists are
									// padded to.
									int Y_count = 0;
									foreach (GenericObject obj in newObj) {
										if (obj.Name == "StationY") {
											Y_count = TmConverter.SplitAtSpace(obj.Value).Count();
											break;
										}
									}
									foreach (GenericObject obj in newObj) {
										if (obj.Name == "StationIncidence" || 
										    obj.Name == "StationFlap" || 
										    obj.Name == "StationFlapFraction"
										   ) {
											List<string> strArr = TmConverter.SplitAtSpace(obj.Value);
											bool changed = false;
											while (strArr.Count() > 0 && strArr.Count() < Y_count){
												// A list that parsed to nothing has no last element
												// to repeat, and stays empty.
												strArr.Add(strArr.Last());
												changed = true;
											}
											// The padded list is written back with a leading space
											// and a space after each entry: StationY "0 1 2 3"
											// with StationFlap "0 1" gives " 0 1 1 1 ".
											if (changed) {
												obj.Value = " ";
												foreach (string s in strArr)
													obj.Value += s + " ";
											}
										}
									}
									// Area and Span are recomputed into the parameters the wing keeps.
									foreach (GenericObject obj in newObj) {
										if (obj.Name == "Area")
											obj.Value = TmConverter.ToString(Calculator.WingArea(old));
										else if (obj.Name == "Span")
											obj.Value = TmConverter.ToString(Calculator.WingSpan(old));
									}
								}
							}
							
							// The rebuilt template list becomes the object's parameter list.
							child.parameters = newObj;
						}
					}
				}
		}
		
		/// <summary>
		/// Parses a default airfoil object whose class is "airfoil", since its name bracket reads
		/// "object". A recognised name overwrites the coefficients, and any other name returns the
		/// defaults with DisplayName "Airfoil".
		/// </summary>
		public static GenericObject AirfoilFromName(string airfoilName)
		{
			GenericObject airfoil = FromFileContent("        <[string8][object][airfoil]\r\n" +
"            <[string8][Name][Airfoil] >\r\n" +
"            <[float64][Cl0][0.000000] >\r\n" +
"            <[float64][Cd0][0.008000] >\r\n" +
"            <[float64][Cm0][0.000000] >\r\n" +
"            <[float64][ClAlpha][6.280000] >\r\n" +
"            <[float64][CdAlpha][0.400000] >\r\n" +
"            <[float64][CmAlpha][0.000000] >\r\n" +
"            <[float64][ClFlap][1.500000] >\r\n" +
"            <[float64][CdFlap][0.000000] >\r\n" +
"            <[float64][CmFlap][-0.0200000] >\r\n" +
"            <[float64][Cd0Base][0.005000] >\r\n" +
"            <[float64][ClAlphaBase][2.400000] >\r\n" +
"            <[float64][CdAlphaBase][1.800000] >\r\n" +
"            <[float64][CmAlphaBase][-0.450000] >\r\n" +
"            <[float64][ClFlapBase][0.000000] >\r\n" +
"            <[float64][AttachedCenter][0.000000] >\r\n" +
"            <[float64][AttachedRange][0.139626] >\r\n" +
"            <[float64][StallRange][0.174533] >\r\n" +
"            <[float64][AttachedCenterFlap][-0.120000] >\r\n" +
"        > ");
			// A parse that yields nothing would give null, and then no values are set.
			if (airfoil == null) return null;
			// Names are compared exactly and case-sensitively. Setting DisplayName writes into the
			// Name child, so "NACA64-209" is stored as "NACA64209". Coefficients a branch does not
			// set, such as Cd0Base in most branches, keep the defaults above.
			if (airfoilName == "FLAT") {
				airfoil.DisplayName = "FLAT";
				// With start index 0, FindAndSet updates every child with that name.
				airfoil.FindAndSet("Cl0", "0", 0);
				airfoil.FindAndSet("Cd0", "0.009", 0);
				airfoil.FindAndSet("Cm0", "0", 0);
				airfoil.FindAndSet("ClAlpha", "5.8", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "0", 0);
				airfoil.FindAndSet("AttachedRange", "0.10472", 0);
				airfoil.FindAndSet("StallRange", "0.191986", 0);
			}
			if (airfoilName == "NACA0009") {
				airfoil.DisplayName = "NACA0009";
				airfoil.FindAndSet("Cl0", "0", 0);
				airfoil.FindAndSet("Cd0", "0.008", 0);
				airfoil.FindAndSet("Cm0", "0", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "0", 0);
				airfoil.FindAndSet("AttachedRange", "0.139626", 0);
				airfoil.FindAndSet("StallRange", "0.174533", 0);
			}
			if (airfoilName == "NACA0012") {
				airfoil.DisplayName = "NACA0012";
				airfoil.FindAndSet("Cl0", "0", 0);
				airfoil.FindAndSet("Cd0", "0.009", 0);
				airfoil.FindAndSet("Cm0", "0", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "0", 0);
				airfoil.FindAndSet("AttachedRange", "0.174533", 0);
				airfoil.FindAndSet("StallRange", "0.139626", 0);
			}
			if (airfoilName == "NACA0015") {
				airfoil.DisplayName = "NACA0015";
				airfoil.FindAndSet("Cl0", "0", 0);
				airfoil.FindAndSet("Cd0", "0.01", 0);
				airfoil.FindAndSet("Cm0", "0", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "0", 0);
				airfoil.FindAndSet("AttachedRange", "0.20944", 0);
				airfoil.FindAndSet("StallRange", "0.10472", 0);
			}
			if (airfoilName == "NACA2412") {
				airfoil.DisplayName = "NACA2412";
				airfoil.FindAndSet("Cl0", "0.25", 0);
				airfoil.FindAndSet("Cd0", "0.009", 0);
				airfoil.FindAndSet("Cm0", "0", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "0", 0);
				airfoil.FindAndSet("AttachedRange", "0.174533", 0);
				airfoil.FindAndSet("StallRange", "0.139626", 0);
			}
			if (airfoilName == "NACA4412") {
				airfoil.DisplayName = "NACA4412";
				airfoil.FindAndSet("Cl0", "0.4", 0);
				airfoil.FindAndSet("Cd0", "0.01", 0);
				airfoil.FindAndSet("Cm0", "-0.09", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "-0.017453", 0);
				airfoil.FindAndSet("AttachedRange", "0.174533", 0);
				airfoil.FindAndSet("StallRange", "0.139626", 0);
			}
			if (airfoilName == "NACA64-209") {
				airfoil.DisplayName = "NACA64209";
				airfoil.FindAndSet("Cl0", "0.15", 0);
				airfoil.FindAndSet("Cd0", "0.008", 0);
				airfoil.FindAndSet("Cm0", "-0.03", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "-0.03907", 0);
				airfoil.FindAndSet("AttachedRange", "0.139626", 0);
				airfoil.FindAndSet("StallRange", "0.122173", 0);
			}
			if (airfoilName == "CLARKY") {
				airfoil.DisplayName = "ClarkY";
				airfoil.FindAndSet("Cl0", "0.25", 0);
				airfoil.FindAndSet("Cd0", "0.01", 0);
				airfoil.FindAndSet("Cm0", "-0.03", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "-0.03907", 0);
				airfoil.FindAndSet("AttachedRange", "0.10472", 0);
				airfoil.FindAndSet("StallRange", "0.174533", 0);
			}
			if (airfoilName == "HQ2.5/9") {
				airfoil.DisplayName = "HQ25s9";
				airfoil.FindAndSet("Cl0", "0.2", 0);
				airfoil.FindAndSet("Cd0", "0.01", 0);
				airfoil.FindAndSet("Cm0", "-0.08", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "-0.017453", 0);
				airfoil.FindAndSet("AttachedRange", "0.139626", 0);
				airfoil.FindAndSet("StallRange", "0.139626", 0);
			}
			if (airfoilName == "RG-15") {
				airfoil.DisplayName = "RG15";
				airfoil.FindAndSet("Cl0", "0.2", 0);
				airfoil.FindAndSet("Cd0", "0.008", 0);
				airfoil.FindAndSet("Cm0", "-0.07", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "0", 0);
				airfoil.FindAndSet("AttachedRange", "0.15708", 0);
				airfoil.FindAndSet("StallRange", "0.139626", 0);
			}
			if (airfoilName == "MH32") {
				airfoil.DisplayName = "MH32";
				airfoil.FindAndSet("Cl0", "0.3", 0);
				airfoil.FindAndSet("Cd0", "0.008", 0);
				airfoil.FindAndSet("Cm0", "-0.07", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "-0.017453", 0);
				airfoil.FindAndSet("AttachedRange", "0.139626", 0);
				airfoil.FindAndSet("StallRange", "0.139626", 0);
			}
			if (airfoilName == "E201") {
				airfoil.DisplayName = "E201";
				airfoil.FindAndSet("Cl0", "0.22", 0);
				airfoil.FindAndSet("Cd0", "0.009", 0);
				airfoil.FindAndSet("Cm0", "-0.04", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "-0.017453", 0);
				airfoil.FindAndSet("AttachedRange", "0.15708", 0);
				airfoil.FindAndSet("StallRange", "0.174533", 0);
			}
			if (airfoilName == "E392") {
				airfoil.DisplayName = "E392";
				airfoil.FindAndSet("Cl0", "0.4", 0);
				airfoil.FindAndSet("Cd0", "0.009", 0);
				airfoil.FindAndSet("Cm0", "-0.08", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "-0.03907", 0);
				airfoil.FindAndSet("AttachedRange", "0.139626", 0);
				airfoil.FindAndSet("StallRange", "0.174533", 0);
			}
			// The only branch that also sets Cd0Base and ClFlapBase.
			if (airfoilName == "PT-40") {
				airfoil.DisplayName = "Pt40";
				airfoil.FindAndSet("Cl0", "0.3", 0);
				airfoil.FindAndSet("Cd0", "0.01", 0);
				airfoil.FindAndSet("Cm0", "0", 0);
				airfoil.FindAndSet("ClAlpha", "6.28", 0);
				airfoil.FindAndSet("CdAlpha", "0.4", 0);
				airfoil.FindAndSet("CmAlpha", "0.0", 0);
				airfoil.FindAndSet("ClFlap", "1.5", 0);
				airfoil.FindAndSet("CdFlap", "0", 0);
				airfoil.FindAndSet("CmFlap", "-0.2", 0);
				airfoil.FindAndSet("Cd0Base", "0.00500", 0);
				airfoil.FindAndSet("ClFlapBase", "0.1", 0);
				airfoil.FindAndSet("ClAlphaBase", "2.4", 0);
				airfoil.FindAndSet("CdAlphaBase", "1.8", 0);
				airfoil.FindAndSet("CmAlphaBase", "-0.45", 0);
				airfoil.FindAndSet("AttachedCenter", "0.0", 0);
				airfoil.FindAndSet("AttachedRange", "0.1", 0);
				airfoil.FindAndSet("StallRange", "0.25", 0);
			}
			return airfoil;
		}

		#region serialization
		/// <summary>
		/// Reads the keys GetObjectData writes, so a key changed in one method must change in the
		/// other. isvirtual and the code positions are not stored.
		/// </summary>
		public GenericObject(SerializationInfo info, StreamingContext ctxt)
		{
			parent = (GenericObject)info.GetValue("parent", typeof(GenericObject));
			ID = (int)info.GetValue("ID", typeof(int));
			Name = (string)info.GetValue("Name", typeof(string));
			value = (string)info.GetValue("value", typeof(string));
			type = (string)info.GetValue("type", typeof(string));
			parameters = (List<GenericObject>)info.GetValue("listOfParameterEntries", typeof(List<GenericObject>));
			comment = (string[])info.GetValue("comment", typeof(string[]));
		}
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
		{
			// The parent reference is stored together with the node.
			info.AddValue("parent", this.parent);
			info.AddValue("ID", this.ID);
			info.AddValue("Name", this.Name);
			info.AddValue("value", this.value);
			info.AddValue("type", this.type);
			info.AddValue("listOfParameterEntries", parameters);
			info.AddValue("comment", this.comment);
		}
		#endregion
		
		/// <summary>
		/// Hands out the live list's enumerator, so adding or removing children during a foreach
		/// over this node throws, and so does enumerating after RemoveAllChildren has set the list
		/// to null.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return this.parameters.GetEnumerator();
		}
		
		[System.ComponentModel.Browsable(false)]
		public string Type
		{
			get {
				return type;
			}
			set  {
				type = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public string Name
		{
			get {
				return name;
			}
			set {
				name = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public string Value
		{
			get {
				return value;
			}
			set {
				this.value = value;
			}
		}
		
		/// <summary>
		/// An object node is written as [type][object][class] and reports its class from the value
		/// bracket, such as "airfoil" for the airfoil template above. Every other node reports its
		/// type.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string GetObjectType()
		{
			if (name == "object")
				return value;
			return type;
		}
		
		/// <summary>
		/// Returns the live array; callers such as AddIndentedParameter write slots directly.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string[] Comment
		{
			get {
				return comment;
			}
			set {
				comment = value;
			}
		}
		
		/// <summary>
		/// The live child list. Adding through it skips Add, so the parent link is not set.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public List<GenericObject> Properties
		{
			get {
				return parameters;
			}
		}
		
		public override string ToString()
		{
			return this.DisplayName;
		}
		
		public string CompileToString()
		{
			return CompileToString(false);
		}
		
		/// <summary>
		/// Writes the node in the order slot 0, '&lt;', slot 1, [type], slot 2, [name], slot 3,
		/// [value], slot 4, children, slot 5, '&gt;', slot 6, which reproduces parsed text exactly.
		/// With parseVirtualValues, a value such as "A.B" that does not parse as an invariant float
		/// is looked up as constant A, field B among the children of this node's grandparent.
		/// </summary>
		public string CompileToString(bool parseVirtualValues)
		{
			StringBuilder sb = new StringBuilder();
			
			if (isvirtual)
				return "";
			  
			if (comment[0] != null)
				sb.Append(comment[0]);
			sb.Append("<");
			if (comment[1] != null)
				sb.Append(comment[1]);
			sb.Append("[" + Type + "]");
			if (comment[2] != null)
				sb.Append(comment[2]);
			sb.Append("[" + Name + "]");
			if (comment[3] != null)
				sb.Append(comment[3]);
			sb.Append("[");
			if (parseVirtualValues) {
				string[] values = null;
				float f;
				if (value.Contains(".") && !float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out f)) {
					values = Value.Split('.');
					bool foundVirtualValueFromGameConstants = false;
					if (this.parent != null && this.parent.HasChildren &&
					    this.parent.parent != null && this.parent.parent.HasChildren) {
						foreach (GenericObject constant in this.parent.parent) {
							// A virtual constant supplies its own value. Otherwise the text comes
							// from the constant's children whose DisplayName is the part after the
							// dot.
							if (constant.DisplayName == values[0]) {
								if (constant.isvirtual) {
									sb.Append(constant.value);
									foundVirtualValueFromGameConstants = true;
								}
								else {
									if (values.Count() > 0) {
										foreach (GenericObject cvalues in constant) {
											if (cvalues.DisplayName == values[1]) {
												sb.Append(cvalues.Value);
												foundVirtualValueFromGameConstants = true;
											}
										}
									} else {
										sb.Append(this.Value);
									}
								}
								// Only the first constant with a matching name is used.
								break;
							}
						}
					}
					// With no matching constant or field, the value is written as it stands.
					if (!foundVirtualValueFromGameConstants)
						sb.Append(this.Value);
				} else {
					sb.Append(this.Value);
				}
			} else {
				sb.Append(this.Value);
			}
			sb.Append("]");
			if (comment[4] != null)
				sb.Append(comment[4]);
			
			if (parameters != null && parameters.Count > 0) {
				foreach (GenericObject param in this.parameters) {
					sb.Append(param.CompileToString(parseVirtualValues));
				}
			}
			
			if (comment[5] != null)
				sb.Append(comment[5]);
			sb.Append(">");
			if (comment[6] != null)
			    sb.Append(comment[6]);
			return sb.ToString();
		}
		/// <summary>
		/// The setter only changes the link; it moves the node in no list.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public GenericObject Parent
		{
			get {
				return parent;
			}
			set {
				parent = value;
			}
		}

		/// <summary>
		/// Returns whether this object has a valid not null unempty list of
		/// parameters or not.
		/// </summary>
		public bool HasChildren
		{
			get {
				return this.parameters != null && this.parameters.Count > 0;
			}
		}
		
		/// <summary>
		/// Adds this object to the supplied
		/// GenericObject. Should be used instead of list.Add
		/// </summary>
		public void Add(GenericObject child)
		{
			// Null children are ignored. A list set to null by RemoveAllChildren is recreated. The
			// child is not removed from an earlier parent, so adding it elsewhere leaves it in
			// both lists, linked to the last one.
			if (child == null)
				return;
			if (this.parameters == null)
				this.parameters = new List<GenericObject>();
			
			this.parameters.Add(child);
			child.parent = this;
		}
		/// <summary>
		/// List.Insert needs an index from 0 to Count and throws otherwise.
		/// </summary>
		public void Insert(int index, GenericObject child)
		{
			if (child == null)
				return;
			if (this.parameters == null)
				this.parameters = new List<GenericObject>();
			
			this.parameters.Insert(index, child);
			child.parent = this;
		}
		
		/// <summary>
		/// A newIndex outside the current list is ignored. IndexOf compares display names, so the
		/// first child with obj's DisplayName is the one moved. The removal happens first, so
		/// [A,B,C] with C moved to 0 becomes [C,A,B].
		/// </summary>
		public void ChangeIndex(int newIndex, GenericObject obj)
		{
			if (newIndex >= 0 && newIndex < parameters.Count) {
				int oldIndex = this.IndexOf(obj);
				if (oldIndex < 0)
					return;
				GenericObject temp = parameters[oldIndex];
				parameters.RemoveAt(oldIndex);
				parameters.Insert(newIndex, temp);
			}
		}
		public void ChangeIndexToLast(GenericObject obj)
		{
			
			// Count minus one is still a valid index after the removal: [A,B,C] with A moved gives
			// [B,C,A].
			int newIndex =  parameters.Count - 1;
			ChangeIndex(newIndex, obj);
		}
		
		
		/// <summary>
		/// Removes the supplied GenericObject of this GenericObject.
		/// Also removes it several parents down if his parent does
		/// not have it.
		/// </summary>
		public void Remove(GenericObject child)
		{
			// Compares by reference. When child is not a direct child the whole subtree is searched
			// and every occurrence is removed. A child with a null list would throw here.
			if (parameters.Contains(child))
				parameters.Remove(child);
			else
				foreach (GenericObject param in parameters)
					param.Remove(child);
		}
		
		/// <summary>
		/// Removes all parameters within this GenericObject
		/// </summary>
		public void RemoveAllChildren()
		{
			// HasChildren becomes false and Add recreates the list, but methods that index the
			// list directly, such as IndexOf and FindAndSet, throw until then.
			this.parameters = null;
		}
		
		
		/// <summary>
		/// Returns a saveable copy of this GenericObject and
		/// all of it parameters. It is not connected to the 
		/// original list.
		/// </summary>
		public GenericObject Copy
		{
			// A new detached object on each call; SyncTo fills in the fields and deep-copies the
			// children recursively through Copy.
			get {
				GenericObject copy = new GenericObject();
				this.SyncTo(ref copy);
				return copy;
			}
		}
		
		public GenericObject Mirrored()
		{
			return Mirrored(false);
		}
		
		/// <summary>
		/// Mirrors a copy across the Y axis and leaves this node unchanged. Wings go through
		/// AeroWing, fuselages have their StationY list passed through TmConverter.InvertSign, and
		/// every other class has its first position parameter's Y negated, so (1, 2, 3) becomes (1,
		/// -2, 3).
		/// </summary>
		public GenericObject Mirrored(bool createUnique)
		{
			GenericObject mirrored = this.Copy;
			if (value == "aerowing") {
				AeroWing wing = new AeroWing(mirrored);
				wing.Mirror();
				wing.SetObject(ref mirrored, false);
			} else if (value == "aerofuselage") {
				foreach (GenericObject param in mirrored) {
					if (param.Name == "StationY") {
						param.Value = TmConverter.InvertSign(param.value, true);
						break;
					}
				}
			} else {
				// R0 and Move pick the same kind of parameter, a 3D vector whose name is in
				// ParamPosition, so the negated position goes back where it was read.
				Vector3? r0 = mirrored.R0();
				Vector3 position = Vector3.Zero;
				if (r0.HasValue) {
					position = r0.Value;
					position.Y *= -1f;
				}
				mirrored.Move(position, EditUpdateKind.Absolute);
				// For bodies, roll, pitch and yaw are taken from B0 with atan2. The matrix is
				// rebuilt with roll and yaw negated and pitch kept, the rotation that goes with a
				// Y mirror.
				if (value == "rigidbody" || value == "fixedbody") {
					GenericObject b0 = mirrored.Find("B0", false);
					if (b0 != null) {
						Matrix3 m = TmConverter.ToMatrix3(b0.value);
						float roll = Convert.ToSingle(Math.Atan2(m.M32, m.M33));
						float pitch = Convert.ToSingle(Math.Atan2(-m.M31, Math.Sqrt(m.M32 * m.M32 + m.M33 * m.M33)));
						float yaw = Convert.ToSingle(Math.Atan2(m.M21, m.M11));
						m = Matrix3.CreateRotationX(-roll) * Matrix3.CreateRotationY(pitch) * Matrix3.CreateRotationZ(-yaw);
						b0.value = TmConverter.ToString(m);
					}
				}
			}
			// The mirrored name comes from the original's siblings, and createUnique numbers it
			// when a sibling already uses it. Without a parent the copy keeps the original's name.
			if (parent != null)
				mirrored.DisplayName = parent.GenerateMirroredName(this.DisplayName, createUnique);
			
			// Other text parameters are passed through the same left/right swap as the name.
			foreach (GenericObject param in mirrored) {
				if (param.type == "string8" && param.Name != "Name")
					param.value = TmConverter.StringMirroredLeftRight(param.value, param.Name == "Name");
			}
			return mirrored;
		}
		
		public static bool MirrorExists(ref GenericObject objToBeMirrored, out string name)
		{
			// Without a parent the result is true and name is the display name itself. With a
			// parent, name is the mirrored name, and the result is false when no sibling carries
			// it.
			name = objToBeMirrored.DisplayName;
			if (objToBeMirrored.parent != null) {
				GenericObject siblings = objToBeMirrored.parent;
				name = siblings.GenerateMirroredName(objToBeMirrored.DisplayName, false);
				foreach (GenericObject sibling in siblings) {
					if (sibling.DisplayName == name)
						return name != objToBeMirrored.name;
				}
				return false;
			}
			return true;
		}
		
		public static GenericObject Mirror(ref GenericObject objToBeMirrored, bool replaceExisting)
		{
			if (objToBeMirrored.parent != null) {
				GenericObject container = objToBeMirrored.parent;
				string mirroredName;
				// A unique name is needed only when a mirror already exists and is to be kept.
				bool createUnique = MirrorExists(ref objToBeMirrored, out mirroredName) && !replaceExisting;
				GenericObject mirrored = objToBeMirrored.Mirrored(createUnique);
				// With replaceExisting, the sibling holding the mirrored name takes the new data
				// in place through SyncFrom and is returned. Otherwise the mirror is inserted
				// right after the original. Without a parent the result is null.
				foreach (GenericObject existing in container) {
					if (existing.DisplayName == mirrored.DisplayName && existing != mirrored) {
						if (replaceExisting) {
							existing.SyncFrom(mirrored);
							return existing;
						}
						container.Insert(container.IndexOf(objToBeMirrored) + 1, mirrored);
						return mirrored;
					}
				}
				container.Insert(container.IndexOf(objToBeMirrored) + 1, mirrored);
				return mirrored;
			}
			return null;
		}
		
		public void FormatStations(bool calculateWingArea)
		{
			// Only objects inside children named "dynamics" are touched. Each wing or fuselage is
			// rewritten through its AeroWing or AeroFuselage form, and calculateWingArea is passed
			// to wings only.
			foreach (GenericObject family in parameters) {
				if (family.Name == "dynamics") {
					foreach (GenericObject obj in family) {
						if (obj.GetObjectType() == "aerowing") {
							GenericObject target = obj;
							AeroWing wing = new AeroWing(obj);
							wing.SetObject(ref target, calculateWingArea);
						} else if (obj.GetObjectType() == "aerofuselage") {
							GenericObject target = obj;
							AeroFuselage fuselage = new AeroFuselage(obj);
							fuselage.SetObject(ref target);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Takes the searched name from search_for's Name child and lists later children of ob with
		/// that DisplayName. The result is null when search_for has no non-empty Name child.
		/// List.IndexOf finds search_for by reference.
		/// </summary>
		public static List<GenericObject> FindDoublicate(GenericObject ob, GenericObject search_for)
		{
			string searchedName = "";
			foreach (GenericObject param in search_for) {
				if (param.Name == "Name") {
					searchedName = param.value;
					break;
				}
			}
			if (searchedName != "") {
				int index = ob.parameters.IndexOf(search_for);
				List<GenericObject> list = new List<GenericObject>();
				// The scan starts right after search_for; an index of -1 scans from the start.
				for (int i = index + 1; i < ob.parameters.Count; i++) {
					if (ob.parameters[i] != search_for && ob.parameters[i].DisplayName == searchedName)
						list.Add(ob.parameters[i]);
				}
				return list;
			}
			return null;
		}
		
		/// <summary>
		/// Searches for the given object. Returns null if not found.
		/// Otherwise returns the whole object, not the containing
		/// object.
		/// </summary>
		public GenericObject Find(string objName, bool searchChildren)
		{
			if (this == null) return null;
			if (this.parameters == null || this.parameters.Count == 0)
				return null;
			// Every direct child is checked before any subtree, then subtrees are searched
			// depth-first in order, so a shallow match wins over a deeper one.
			for (int i = 0; i < this.parameters.Count; i++) {
				if (this.parameters[i].DisplayName == objName) {
					return this.parameters[i];
				}
			}
			if (searchChildren) {
				for (int i = 0; i < this.parameters.Count; i++) {
					GenericObject child = this.parameters[i].Find(objName, true);
					if (child != null)
						return child;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Searches the name of each object inside of this one and return all
		/// objects where the name equals the filter.
		/// </summary>
		public List<GenericObject> Search(string objectName, bool case_sensitive)
		{
			List<GenericObject> list = new List<GenericObject>();
			// A case-insensitive search, or a term with an uppercase letter, matches display names
			// by substring. A case-sensitive all-lowercase term matches values instead, so
			// Search("wing", true) looks at values and Search("Wing", true) at names.
			if (!case_sensitive || objectName.Any(c => Char.IsUpper(c)))
				foreach (GenericObject param in this) {
					if (param.DisplayName.Contains(objectName) || (!case_sensitive && param.DisplayName.ToLower().Contains(objectName.ToLower())))
						list.Add(param);
				}
			else {
				foreach (GenericObject param in this) {
					if (param.value.Contains(objectName))
						list.Add(param);
				}
			}
			
			// Every child is searched again with the same arguments, so matches at all depths are
			// collected, the direct ones first.
			foreach (GenericObject param in this) {
				list.AddRange(param.Search(objectName, case_sensitive));
			}
			return list;
		}
		
		/// <summary>
		/// Reference comparison, direct children only.
		/// </summary>
		public bool Contains(ref GenericObject obj)
		{
			foreach (GenericObject inside in this)
				if (inside == obj)
					return true;
			return false;
		}
		
		/// <summary>
		/// Searches for the supplied object class in the GenericObjects
		/// parameters
		/// </summary>
		public List<GenericObject> Filter(string className)
		{
			List<GenericObject> list = new List<GenericObject>();
			foreach (GenericObject child in this) {
				// A child whose value equals className is listed and not searched further; other
				// children are searched recursively.
				if (child.value == className)
					list.Add(child);
				else
					list.AddRange(child.Filter(className));
			}
			return list;
		}
		
		/// <summary>
		/// Searches for the key as a part of the name of all supplied
		/// GenericObjects. Returns the list [GenericObject] with all objects
		/// with the supplied key within their Displayname.
		/// 
		/// MIND THAT THIS SEARCH IS CASE-SENSITIVE!
		/// </summary>
		public List<GenericObject> FilterName(string key)
		{
			List<GenericObject> list = new List<GenericObject>();
			foreach (GenericObject obj in this) {
				// Only nodes with children can match, and a matched node is not searched further.
				if (obj.DisplayName.Contains(key) && obj.HasChildren)
					list.Add(obj);
				else list.AddRange(obj.FilterName(key));
			}
			return list;
		}
		
		/// <summary>
		/// Searches for the key (case-insensitive) as a part of the name of all supplied
		/// GenericObjects. Returns the list [GenericObject] with all objects
		/// with the supplied key within their Displayname.
		/// </summary>
		public List<GenericObject> FilterNameCaseInSensitive(string KEY)
		{
			List<GenericObject> list = new List<GenericObject>();
			foreach (GenericObject obj in this) {
				// Only the display name is uppercased, so KEY must be given in uppercase: "WING"
				// finds "left_wing" and "wing" finds nothing.
				if (obj.DisplayName.ToUpper().Contains(KEY) && obj.HasChildren)
					list.Add(obj);
				else list.AddRange(obj.FilterNameCaseInSensitive(KEY));
			}
			return list;
		}

		/// <summary>
		/// Searches for all parameter objects within this GenericObject with
		/// the given name and sets them to the supplied value.
		/// </summary>
		public void FindAndSet(string name, string value)
		{
			FindAndSet(name, value, 0);
		}

		/// <summary>
		/// Searches for all parameter objects within this GenericObject with
		/// the given name and sets them to the supplied value.
		/// </summary>
		public void FindAndSet(string name, string value, int startIndexSearch)
		{
			FindAndSet(name, value, 0, true);
		}
		/// <summary>
		/// Searches for all parameter objects within this GenericObject with
		/// the given name and sets it to the supplied value.
		/// If multipleAllowed is set to false the search will end after the
		/// first occurrence.
		/// </summary>
		public void FindAndSet(string name, string value, int startIndexSearch, bool multipleAllowed)
		{
			// A start outside the list falls back to 0. The index wraps, so every child is visited
			// once: with 5 children and start 3 the order is 3, 4, 0, 1, 2. With multipleAllowed
			// false only the first match in that order changes.
			if (startIndexSearch < 0)
				startIndexSearch = 0;
			if (startIndexSearch > parameters.Count - 1)
				startIndexSearch = 0;
			for (int i = startIndexSearch; i < parameters.Count + startIndexSearch; i++) {
				int index = i;
				if (index >= parameters.Count)
					index -= parameters.Count;
				if (parameters[index].DisplayName == name) {
						parameters[index].Value = value;
					
					if (!multipleAllowed)
						break;
				}
			}
		}
		
		/// <summary>
		/// Searches for the first parameter within this GenericObject with
		/// the given displayName and sets it's value to the supplied value.
		/// If nothing is found it adds a new GenericParameter to this
		/// GenericObject.
		/// </summary>
		public void FindAndSetOrAddNew(string parameterName, string parameterValue, string parameterTypeForReplacement)
		{
			// Only the first child with that DisplayName is changed.
			for (int i = 0; i < parameters.Count; i++) {
				if (parameters[i].DisplayName == parameterName) {
					parameters[i].Value = parameterValue;
					return;
				}
			}
			// The new parameter has all slots empty, so it compiles as "<[type][name][value]>"
			// with no indentation or line break.
			GenericObject parent = this;
			GenericObject newParameter = new GenericObject(ref parent);
			newParameter.type = parameterTypeForReplacement;
			newParameter.Name = parameterName;
			newParameter.value = parameterValue;
			parameters.Add(newParameter);
		}
		
		/// <summary>
		/// Searches for all parameter objects within this GenericObject with
		/// the given name and adds the given value (spacing + value) at the end.
		/// </summary>
		public void FindAndAdd(string name, string value, string spacing, int startIndexSearch)
		{
			// No list means nothing to change.
			if (parameters == null)
				return;
			if (startIndexSearch < 0)
				startIndexSearch = 0;
			// Every child with that DisplayName gets spacing and value appended, so "1 2" with
			// spacing " " and value "3" becomes "1 2 3".
			for (int i = 0; i < parameters.Count; i++) {
				int actualIndex = i+startIndexSearch;
				if (actualIndex >= parameters.Count)
					actualIndex -= parameters.Count;
				if (parameters[actualIndex].DisplayName == name) {
					GenericObject obj = parameters[actualIndex];
					obj.Value = obj.Value + spacing + value;
				}
			}
		}
		
		/// <summary>
		/// If this object is of type ("rigidbody" or "fixedbody") it searches for
		/// all graphics objects containing this objects bodyname as it's PositionID.
		/// 
		/// If it is any object with a parameter "Body" it searches for graphics
		/// containing the value of this param as it's PositionID.
		/// </summary>
		public List<GenericObject> FindGraphicsObjects()
		{
			// The grandparent is taken as the root whose "graphics" family is searched, so both
			// links must exist.
			if (parent == null)
			   return null;
			if (parent.parent == null)
				return null;
			
			string bodyParam = "";
			// Bodies search by their own display name; other objects by their Body parameter's
			// value, and without that parameter the result is null.
			if (value == "rigidbody" || value == "fixedbody") {
				bodyParam = DisplayName;
			} else {
				GenericObject obj = Find("Body", false);
				if (obj == null) return null;
				bodyParam = obj.value;
			}
				
			GenericObject root = parent.parent;
			List<GenericObject> list = new List<GenericObject>();
			
			foreach (GenericObject family in root.parameters) {
				if (family.Name == "graphics") {
					foreach (GenericObject obj in family.parameters) {
						if (obj != null) {
							foreach (GenericObject para in obj.parameters) {
								// Substring match, so the key "body1" also matches "body10". An
								// object is listed once for each matching PositionID.
								if (para.Name == "PositionID" && para.value.Contains(bodyParam)) {
									list.Add(obj);
								}
							}
						}
					}
				}
			}
			
			return list;
		}
		
		/// <summary>
		/// Looks at children named nameOfSection and returns the first entry that references the
		/// geometry. The reference must be in a parameter listed in ParamRefGeometry whose
		/// space-separated value holds geometryName as a whole word. The substring test first skips
		/// values that cannot match.
		/// </summary>
		public GenericObject FindInGeometryList(string geometryName, string nameOfSection)
		{
			foreach (GenericObject obj in this) {
				if (obj.name == nameOfSection) {
					foreach (GenericObject list in obj) {
						foreach (GenericObject parameter in list)
							if (DictionaryDatabase.ParamRefGeometry.Contains(parameter.name)
							    && parameter.value.Contains(geometryName)
							    && TmConverter.SplitAtSpace(parameter.value).Contains(geometryName) )
								return list;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Spaces are removed from the new name. References are collected by the current display
		/// name, and then oldName is replaced as a substring in every non-Name value of the
		/// referrers and of this object. Renaming "wing" to "flap" therefore also turns "wing2"
		/// into "flap2".
		/// </summary>
		public void Rename(string oldName, string newName)
		{
			newName = newName.Replace(" ", "");
			
			List<GenericObject> list = this.FindReferencedBy();
			list.Add(this);
			
			// A referrer is listed once per matching parameter, so each is taken once.
			foreach (GenericObject obj in list.Distinct()) {
				foreach (GenericObject child in obj.parameters) {
					if (child.Name != "Name" && child.Value.Contains(oldName))
						child.Value = child.value.Replace(oldName, newName);
				}
			}
			
			// Set last, because FindReferencedBy above needs the old display name.
			this.DisplayName = newName;
		}
		
		private bool ContainsName(string displayName)
		{
			bool contains = false;
			if (this != null && this.HasChildren) {
				for (int i= 0; i < parameters.Count; i++)
				{
					if (parameters[i].DisplayName != "Name") {
						if (parameters[i].Value.Contains(displayName)) {
							contains = true;
							break;
						}
					}
				}
			}
			return contains;
		}
		
		/// <summary>
		/// Compares display names, not references, and returns the first match or -1.
		/// </summary>
		public int IndexOf(GenericObject obj)
		{
			if (obj == null) {
				return -1;
			}
			for (int i = 0; i < parameters.Count; i++) {
				if (parameters[i].DisplayName == obj.DisplayName) {
					return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Repeats until no other child, compared by reference, shares obj's display name. With
		/// siblings "gear" and "gear1", an obj named "gear" becomes "gear1" and then "gear2".
		/// </summary>
		public string GenerateNewNameForNewObject(ref GenericObject obj)
		{
			bool newNameFound;
			do {
				newNameFound = false;
				for (int i = 0; i < parameters.Count; i++) {
					if ( !(parameters[i] == obj) ) {
						if (parameters[i].DisplayName == obj.DisplayName) {
							newNameFound = true;
							break;
						}
					}
				}
				if (newNameFound) {
					obj.DisplayName = GenerateNextName(obj.DisplayName);
				}
				
			} while (newNameFound);
			
			return obj.DisplayName;
		}
		/// <summary>
		/// A free mirrored name is returned directly. A taken one is also returned as it is unless
		/// createUnique is set, in which case it is numbered until free.
		/// </summary>
		public string GenerateMirroredName(string name, bool createUnique)
		{
			bool newNameFound;
			
			string nextName = TmConverter.StringMirroredLeftRight(name);
			do {
				newNameFound = false;
				for (int i = 0; i < parameters.Count; i++) {
					if (parameters[i].DisplayName == nextName) {
						newNameFound = true;
						break;
					}
				}
				if (newNameFound) {
					if (!createUnique)
						return nextName;
					nextName = GenerateNextName(nextName);
				}
			} while (newNameFound);
			
			return nextName;
		}
		
		/// <summary>
		/// Only the last character is checked: a trailing digit is raised by one, and anything else
		/// gets "1" appended. "gear" gives "gear1", "gear9" gives "gear10", "gear10" gives
		/// "gear11", and an empty name gives "1".
		/// </summary>
		public static string GenerateNextName(string name)
		{
			int length = name.Count();
			if (length > 0) {
				int number = 0;
				if (int.TryParse(name[length-1].ToString(), out number)) {
					number++;
					name = name.Substring(0, name.Length-1);
					name += number.ToString();
					return name;
				}
				else return name + "1";
			} else return "1";
		}
		
		public List<GenericObject> FindLine(int line)
		{
			List<GenericObject> list = new List<GenericObject>();
			
			// A leaf in range adds its parent, so the result is the objects whose parameter lines
			// cover the line, once for each such parameter.
			if (this.CodeLineEnd > line && this.CodeLineStart <= line) {
				if (this.HasChildren) {
					foreach (GenericObject obj in this) {
 						list.AddRange(obj.FindLine(line));
					}
				} else list.Add(this.parent);
			}
			
			return list;
		}

		/// <summary>
		/// Searches from the top-level ancestor for nodes whose non-Name values contain this node's
		/// display name, skipping this node's own subtree. The root itself is not examined.
		/// </summary>
		public List<GenericObject> FindReferencedBy()
		{
			List<GenericObject> list = new List<GenericObject>();
			
			GenericObject topParent = this.FindTopLevelParent();
			
			string refering = this.DisplayName;
			
			foreach (GenericObject obj in topParent.parameters) {
				list.AddRange( obj.FindReferencedBy(this, refering) );
			}
			
			return list;
		}
		private List<GenericObject> FindReferencedBy(
			GenericObject sender,
			string key)
		{
			List<GenericObject> list = new List<GenericObject>();
			
			if (sender != this) {
				
				foreach (GenericObject obj in parameters) {
					// The referrer added is the parent of the matching value, once for each
					// matching value. A matching child is not searched further.
					if (obj.Name != "Name" && obj.Value.Contains(key))
						list.Add(obj.Parent);
					else if (obj.HasChildren) {
						list.AddRange(obj.FindReferencedBy(sender, key));
					}
				}
			}
			return list;
		}
		
		/// <summary>
		/// Stops at the first node without a parent link, such as the object FromReader returns.
		/// </summary>
		private GenericObject FindTopLevelParent()
		{
			GenericObject current = this;
			while (current.Parent != null) {
				current = current.Parent;
			}
			return current;
		}

		public GenericObject GetFirstObject()
		{
			if (this.parameters.Count > 0)
				return this.parameters[0];
			return null;
		}
		
		/// <summary>
		/// The first child of the first child, or null when either level is empty.
		/// </summary>
		public GenericObject GetVeryFirstObject()
		{
			if (this.parameters.Count > 0 && this.parameters[0].parameters.Count > 0)
				return this.parameters[0].parameters[0];
			return null;
		}
		
		/// <summary>
		/// Locates a template file in the supported tm-templates folder (just dynamics,
		/// graphics and sound). If it does not find the class name as a file it
		/// returns null!
		/// </summary>
		public static string GetTemplateByKeyword(string keyword)
		{
			// Search order is dynamics, then graphics, then sound. The first folder holding
			// keyword.tmd wins, and no match gives null.
			string TemplateDirectory = Paths.Templates;
			string templatePath = Path.Combine(TemplateDirectory, "dynamics", keyword + ".tmd");
			if (!File.Exists(templatePath)) {
				templatePath = Path.Combine(TemplateDirectory, "graphics", keyword + ".tmd");
				if (!File.Exists(templatePath)) {
					templatePath = Path.Combine(TemplateDirectory, "sound", keyword + ".tmd");
					if (!File.Exists(templatePath)) {
						return null;
					}
				}
			}
			
			StreamReader sr = new StreamReader(templatePath);
			// Tabs become four spaces, matching what FromFileContent does on parse.
			string returnText = sr.ReadToEnd().Replace("\t", "    ");
			sr.Close();
			return returnText;
		}
		
		/// <summary>
		/// Returns the very first object with the supplied className as it's
		/// type. If not found it returns null.
		/// It searches ONLY THROUGH THE TEMPLATE-DIRECTORY!
		/// </summary>
		public static GenericObject FromTemplate(string className)
		{
			string foundFile = "";

			List<string> subDirectories = new List<string>();
			subDirectories.Add("dynamics");
			subDirectories.Add("graphics");
			subDirectories.Add("sound");
			
			// Same folder order as GetTemplateByKeyword. The file is parsed again on every call,
			// so a caller may change the result freely.
			foreach (string subDirName in subDirectories) {
				string possiblyHere = Path.Combine(Paths.Templates, subDirName, className + ".tmd");
				if (File.Exists(possiblyHere)) {
					foundFile = possiblyHere;
					break;
				}
			}
			
			if (File.Exists(foundFile))
				return GenericObject.FromFile(foundFile).GetVeryFirstObject();

			Console.WriteLine("Unkown object class: " + className, 5);
			return null;
		}
		
		/// <summary>
		/// Returns a List of GenericObjects - every GenericObject has no
		/// parameters containing the standard settings for an object of the
		/// supplied class name. Fx B0 etc. It searches ONLY THROUGH THE
		/// TEMPLATE-DIRECTORY!
		/// </summary>
		public static List<GenericObject> StandardParametersForClass(string className)
		{
			// Returns the template object's own child list, not copies.
			GenericObject genericObj = GenericObject.FromTemplate(className);
			if (genericObj == null)
				return null;
			return genericObj.parameters;
		}
		
		/// <summary>
		/// Copies a and appends b's parameters whose names a does not have. These are the same
		/// instances as in b, not copies. When a name exists in both with different types, a's
		/// value is kept and a record of both objects, with their Name lines and the conflicting
		/// parameters, goes to errorLog.
		/// </summary>
		public static GenericObject MergeObjects(GenericObject a, GenericObject b, StringBuilder errorLog)
		{
			GenericObject newObj = a.Copy;
			foreach (GenericObject param in b.parameters) {
				bool found = false;
				// The list grows while b is read, so a second parameter of the same name in b
				// matches the first one appended and is not added.
				foreach (GenericObject nParam in newObj.parameters) {
					if (nParam.name == param.name) {
						if (nParam.type != param.type) {
							string s = "// Warning: Inconsistent variable:\n";
							s += "<" + a.comment[1] + "[" + a.type + "]" + a.comment[2] + "[" + a.name + "]" + a.comment[3] + "[" + a.value + "]\n";
							s += "    <[string8][Name][" + a.DisplayName + "]\n";
							s += "    <" + nParam.comment[1] + "[" + nParam.type + "]" + nParam.comment[2] + "[" + nParam.name + "]" + nParam.comment[3] + "[" + nParam.value + "]\n";
							s += ">\n";
							s += "<" + b.comment[1] + "[" + b.type + "]" + b.comment[2] + "[" + b.name + "]" + b.comment[3] + "[" + b.value + "]\n";
							s += "    <[string8][Name][" + b.DisplayName + "]\n";
							s += "    <" + param.comment[1] + "[" + param.type + "]" + param.comment[2] + "[" + param.name + "]" + param.comment[3] + "[" + param.value + "]\n";
							s += ">\n\n";
							errorLog.Append(s);
						}
						found = true;
						break;
					}
				}
				if (!found) {
					newObj.parameters.Add(param);
				}
			}
			
			return newObj;
		}

		public static void Format(ref GenericObject obj)
		{
			// Only fuselages and wings are rewritten; wings also pass true as the flag for
			// recomputing area.
			if (obj.GetObjectType() == "aerofuselage") {
				AeroFuselage fus = new AeroFuselage(obj);
				fus.SetObject(ref obj);
			}
			if (obj.GetObjectType() == "aerowing") {
				AeroWing wing = new AeroWing(obj);
				wing.SetObject(ref obj, true);
			}
		}

		
		public static Exception Normalize(GenericObject obj, bool normalizeChildren)
		{
			// A listed type without a case below, such as float64array or tmstring, stays
			// unchanged. Any exception is returned rather than thrown, and only this node's own
			// result is returned.
			if (Normalizables.Contains(obj.type)) {
				try {
					switch (obj.type) {
						case "float64":
							float f = TmConverter.ToSingle(obj.value);
							// Rounded to six decimals before formatting, so 0.12345678 becomes
							// 0.123457.
							f = (float)Math.Round(f, 6);
							obj.Value = TmConverter.ToString(f, false);
							break;
						case "bool":
							obj.Value = obj.value.ToLower();
							break;
						case "vector2_float64":
						case "tmvector2d":
							Vector2 v2 = TmConverter.ToVector2(obj.value);
							// Scaled to unit length, so 3 4 becomes 0.6 0.8.
							v2.Normalize();
							obj.Value = TmConverter.ToString(v2, false);
							break;
						case "vector3_float64":
						case "tmvector3d":
							Vector3 v3 = TmConverter.ToVector3(obj.value);
							v3.Normalize();
							obj.Value = TmConverter.ToString(v3, false);
							break;
						case "vector4_float64":
						case "tmvector4d":
							Vector4 v4 = TmConverter.ToVector4(obj.value);
							v4.Normalize();
							obj.Value = TmConverter.ToString(v4, false);
							break;
						case "matrix3_float64":
						case "tmmatrix3d":
							Matrix3 m3 = TmConverter.ToMatrix3(obj.value);
							m3.Normalize();
							// ToMatrix3 inverts what it reads, so the inverse is written.
							obj.Value = TmConverter.ToString(m3.Inverted(), false);
							break;
						case "matrix4_float64":
						case "tmmatrix4d":
							Matrix4 m4 = TmConverter.ToMatrix4(obj.value);
							m4.Normalize();
							obj.Value = TmConverter.ToString(m4.Inverted(), false);
							break;
					}
				} catch (Exception e) {
					return e;
				}
			} else {
				// Unlisted nodes are normalized through their children only when asked.
				if (normalizeChildren && obj.HasChildren) {
					for (int i = 0; i < obj.parameters.Count; i++) {
						Normalize(obj.parameters[i], normalizeChildren);
					}
				}
			}
			
			return null;
		}
			
		
		/// <summary>
		/// Children are never visited, and listed types without a case are left as they are.
		/// </summary>
		public static Exception Invert(GenericObject obj)
		{
			if (Normalizables.Contains(obj.type)) {
				try {
					switch (obj.type) {
						case "float64":
							float f = TmConverter.ToSingle(obj.value);
							f = (float)Math.Round(f, 6);
							obj.Value = TmConverter.ToString(-1.0f * f, false);
							break;
						case "bool":
							// Only "false", in any case, becomes "true". Every other text,
							// including "TRUE" and an empty value, becomes "false".
							if (obj.value.ToLower() == "false")
								obj.Value = "true";
							else obj.Value = "false";
							break;
						case "matrix3_float64":
						case "tmmatrix3d":
							// ToMatrix3 already returns the inverse of the rows in the text, so
							// writing it as read inverts the value.
							Matrix3 m3 = TmConverter.ToMatrix3(obj.value);
							// A singular matrix cannot be inverted; the exception is returned to
							// the caller and the value stays as it was.
							Matrix3.Invert(m3);
							obj.Value = TmConverter.ToString(m3, false);
							break;
						case "matrix4_float64":
						case "tmmatrix4d":
							Matrix4 m4 = TmConverter.ToMatrix4(obj.value);
							// A singular matrix cannot be inverted; the exception is returned to
							// the caller and the value stays as it was.
							Matrix4.Invert(m4);
							obj.Value = TmConverter.ToString(m4, false);
							break;
					}
				} catch (Exception e) {
					return e;
				}
			}
			
			return null;
		}
		/// <summary>
		/// Vectors are negated component by component, so 1 -2 3 becomes -1 2 -3. Matrices are
		/// scaled by -1 and written inverted, as in Normalize. Scalars and bools are left as they
		/// are.
		/// </summary>
		public static Exception Reverse(GenericObject obj)
		{
			if (Normalizables.Contains(obj.type)) {
				try {
					switch (obj.type) {
						case "vector2_float64":
						case "tmvector2d":
							obj.Value = TmConverter.ToString(-TmConverter.ToVector2(obj.value), false);
							break;
						case "vector3_float64":
						case "tmvector3d":
							obj.Value = TmConverter.ToString(-TmConverter.ToVector3(obj.value), false);
							break;
						case "vector4_float64":
						case "tmvector4d":
							obj.Value = TmConverter.ToString(-TmConverter.ToVector4(obj.value), false);
							break;
						case "matrix3_float64":
						case "tmmatrix3d":
							Matrix3 m3 = TmConverter.ToMatrix3(obj.value);
							obj.Value = TmConverter.ToString(Maths.Multiply(-1.0f, m3).Inverted(), false);
							break;
						case "matrix4_float64":
						case "tmmatrix4d":
							Matrix4 m4 = TmConverter.ToMatrix4(obj.value);
							obj.Value = TmConverter.ToString(Maths.Multiply(-1.0f, m4).Inverted(), false);
							break;
					}
				} catch (Exception e) {
					return e;
				}
			}
			
			return null;
		}
		
		
		/// <summary>
		/// Dispatches on value, which holds the class for object nodes. Wings report their
		/// aerodynamic center, fuselages their station average, and graphics_human gives null.
		/// Other classes give their first 3D vector parameter whose name is in ParamPosition, or
		/// null.
		/// </summary>
		public Vector3? R0()
		{
			if (this.value == "aerowing") {
				return AeroWing.AerodynamicCenter(new AeroWing(this)).R0;
			}
			else if (this.value == "aerofuselage") {
				return this.FindR0ForStationObject();
			} else if (this.value == "graphics_human") {
				return null;
			} else {
				foreach (GenericObject parameter in this) {
					if (parameter.type == "tmvector3d"
					    || parameter.type == "vector3_float64") {
						if (DictionaryDatabase.ParamPosition.Contains(parameter.Name)) {
							return TmConverter.ToVector3(parameter.value);
						}
					}
				}
				
				return null;
			}
		}
		
		/// <summary>
		/// Unlike R0, wings here use the station average too, and only tmvector3d parameters count,
		/// all of them in order. graphics_human gives null, not an empty list.
		/// </summary>
		public List<Vector3> R0s()
		{
			List<Vector3> list = new List<Vector3>();
			if (this.value == "aerofuselage" || this.value == "aerowing") {
				list.Add(this.FindR0ForStationObject());
			} else if (this.value == "graphics_human") {
				return null;
			} else
				foreach (GenericObject parameter in this) {
					if (parameter.type == "tmvector3d"
					    && DictionaryDatabase.ParamPosition.Contains(parameter.Name)) {
						list.Add(TmConverter.ToVector3(parameter.value));
					}
				}
			return list;
		}
			
		/// <summary>
		/// Sums all station entries and divides by the StationY count, or by 1 without StationY.
		/// Leading and trailing edges count half each, so X is their midpoint. StationY "0 2",
		/// StationLE "1 1" and StationTE "3 3" give X = (1+1+3+3)/2/2 = 2 and Y = 1.
		/// </summary>
		private Vector3 FindR0ForStationObject()
		{
			Vector3 v = new Vector3(0,0,0);
			int countOfSum = 1;
			foreach (GenericObject o in this) {
				if (o.Name == "StationX") {
					foreach (string s in TmConverter.SplitAtSpace(o.value))
						v.X += TmConverter.ToSingle(s);
				} else if (o.Name == "StationY") {
					List<string> values = TmConverter.SplitAtSpace(o.value);
					foreach (string s in values)
						v.Y += TmConverter.ToSingle(s);
					countOfSum = values.Count;
				} else if (o.Name == "StationZ") {
					foreach (string s in TmConverter.SplitAtSpace(o.value))
						v.Z += TmConverter.ToSingle(s);
				} else if (o.Name == "StationLE") {
					foreach (string s in TmConverter.SplitAtSpace(o.value))
						v.X += TmConverter.ToSingle(s)/2.0f;
				} else if (o.Name == "StationTE") {
					foreach (string s in TmConverter.SplitAtSpace(o.value))
						v.X += TmConverter.ToSingle(s)/2.0f;
				}
			}
			return v/countOfSum;
		}
		
		public Matrix3 B0()
		{
			Vector3 X = new Vector3(1.0f, 0.0f, 0.0f);
			Vector3 Y = new Vector3(0.0f, 1.0f, 0.0f);
			Vector3 Z = new Vector3(0.0f, 0.0f, 1.0f);
			// An explicit B0 returns immediately, even before later X0, Y0 or Z0 entries. Missing
			// axes default to the unit axes.
			foreach (GenericObject param in this) {
				if (param.Name == "X0")
					X = TmConverter.ToVector3(param.value);
				else if (param.Name == "Y0")
					Y = TmConverter.ToVector3(param.value);
				else if (param.Name == "Z0")
					Z = TmConverter.ToVector3(param.value);
				else if (param.Name == "B0")
					return TmConverter.ToMatrix3(param.value);
			}
			// The axes form the rows and are inverted, as ToMatrix3 returns its result, so the
			// default identity stays identity.
			Matrix3 temp = new Matrix3(X, Y, Z);
			temp.Invert();
			return temp;
		}
		/// <summary>
		/// Wings shift leading edge, trailing edge, Y and Z of every station, and fuselages shift
		/// every station. Both ignore absOrRel and always move relatively. Other classes, apart
		/// from graphics_human, change only their first position parameter: Absolute writes
		/// moveXYZ, and Relative adds it, so (2, 3, 4) moved by (1, 0, 0) becomes (3, 3, 4).
		/// </summary>
		public void Move(Vector3 moveXYZ, EditUpdateKind absOrRel)
		{
			if (this.GetObjectType() == "aerowing") {
				AeroWing wing = new AeroWing(this);
				foreach (AeroWingStation station in wing) {
					station.LE = station.LE + moveXYZ.X;
					station.TE = station.TE + moveXYZ.X;
					station.Y = station.Y + moveXYZ.Y;
					station.Z = station.Z + moveXYZ.Z;
				}
				GenericObject father = this;
				wing.SetObject(ref father, false);
			}
			else if (this.GetObjectType() == "aerofuselage") {
				AeroFuselage fuse = new AeroFuselage(this);
				foreach (AeroFuselageStation station in fuse) {
					station.X = station.X + moveXYZ.X;
					station.Y = station.Y + moveXYZ.Y;
					station.Z = station.Z + moveXYZ.Z;
				}
				GenericObject father = this;
				fuse.SetObject(ref father);
			}
			else if (this.GetObjectType() != "graphics_human") {
				foreach (GenericObject parameter in this) {
					if (parameter.Type == "tmvector3d"
					    || parameter.Type == "vector3_float64") {
						if (DictionaryDatabase.ParamPosition.Contains(parameter.Name)) {
							if (absOrRel == EditUpdateKind.Absolute)
								parameter.Value = TmConverter.ToString(moveXYZ);
							else {
								Vector3 temp = TmConverter.ToVector3(parameter.value);
								temp += moveXYZ;
								parameter.Value = TmConverter.ToString(temp);
							}
							return;
						}
					}
				}
			}
		}
		public void Rotate(Vector3 rotateXYZ, EditUpdateKind absOrRel)
		{
		}
		public void Scale(Vector3 scaleXYZ, EditUpdateKind absOrRel)
		{
		}
		
		/// <summary>
		/// Every tmvector3d child whose name contains "Axis", case-sensitively, in child order.
		/// </summary>
		public List<Vector3> Axes()
		{
			List<Vector3> list = new List<Vector3>();
			foreach (GenericObject param in this) {
				if (param.type == "tmvector3d"
				    && param.name.Contains("Axis"))
					list.Add(TmConverter.ToVector3(param.value));
			}
			return list;
		}
	}
}
