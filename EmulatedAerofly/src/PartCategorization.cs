/*
 * Sorts items into fixed part categories by keyword tests on their names, then nests related items
 * inside each category. categoryNames and the children of categories are kept parallel: the
 * category at index i carries the name at index i, and index 0 is the Default bucket for unmatched
 * items. The item constructor builds one empty category per name and runs Categorize, which files
 * every item and then calls GroupTogether. CreateMatching copies the finished layout onto items of
 * another type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenTK;
using System.Windows.Forms;

namespace EmulatedAerofly
{
    public class PartCategorization<T>
    {
        /// <summary>
        /// The root node; its direct children are the categories, in categoryNames order.
        /// </summary>
        NestedItem<T> categories;
        /// <summary>
        /// Names are looked up by position, so reordering or removing entries changes which
        /// category each name reaches.
        /// </summary>
        List<string> categoryNames = new List<string>()
        {            
            "Default",
            "RigidBodies",
            "AeroFuselages",
            "AeroWings",
            "AeroPropeller",
            "WheelHulls",
            "ControlSurfaces",
            "Instruments",
            "LandingGears",
            "Swimmers",
            "Engines",
        };

        public PartCategorization()
        {
            categories = new NestedItem<T>();
        }

        public PartCategorization(IEnumerable<T> items, Func<T, string> getNameFunction) : this()
        {
            // Without a name function, items are named by ToString.
            if (getNameFunction == null)
            {
                getNameFunction = (t) => { return t.ToString(); };
            }

            CreateCategories();
            Categorize(items, getNameFunction);
        }

        public List<string> CategoryNames { get { return categoryNames; } set { categoryNames = value; } }

        /// <summary>
        /// Creates a new NestedItem at the end of categories, and the name of this item creatgory is added to the end of its categoryNames list.
        /// </summary>
        /// <returns>The newly created NestedItem.</returns>
        public NestedItem<T> Add(string name)
        {
            // A known name that already has a category returns that category. Otherwise a new
            // category is appended, and the name is added only if it was not already listed.
            var index = categoryNames.IndexOf(name);
            if (index != -1 && index < categories.Count)
            {
                return categories[index];
            }
            else
            {
                var category = new NestedItem<T>();
                if (index == -1)
                {
                    categoryNames.Add(name);
                }
                categories.Add(category);
                return category;
            }
        }

        /// <summary>
        /// Default is the first category; First throws when there are no categories.
        /// </summary>
        public NestedItem<T> Default { get { return categories.First(); } set { categories[0] = value; } }

        public NestedItem<T> this[int index] { get { return categories[index]; } set { categories[index] = value; } }
        public NestedItem<T> this[string name] 
        { 
            get 
            {
                // Index 0 is rejected, so "Default" gives null here and is reached through Default
                // instead. Unknown names also give null.
                var index = CategoryNames.IndexOf(name);
                if (index > 0 && index < categories.Count) {
                    return categories[index];
                }

                return null;

            } 
            set 
            {
                var index = CategoryNames.IndexOf(name);
                // The setter likewise ignores Default and unknown names.
                if (index > 0)
                {
                    categories[index] = value;
                }
            } 
        }

        public void CreateCategories()
        {
            // Rebuilds one empty category per name and drops anything filed before.
            categories.Clear();
            foreach (var name in categoryNames)
            {
                categories.Add(new NestedItem<T>());
            }
        }

        public void InitializeParts()
        {
            // Replaces every category with a fresh empty node, which keeps the count but not the
            // contents.
            for (int i = 0; i < categories.Count; i++)
            {
                categories[i] = new NestedItem<T>();
            }
        }

        /// <summary>
        /// Creates a new categorization mapping T1 to the exsisting catagorization by category, and positon within it.
        /// </summary>
        /// <typeparam name="T1">The type to add to the list</typeparam>
        /// <param name="itemsToMatch"></param>
        /// <param name="getNameFunctionT"></param>
        /// <param name="getNameFunctionT1"></param>
        /// <returns></returns>
        public PartCategorization<T1> CreateMatching<T1>(IEnumerable<T1> itemsToMatch, Func<T, string> getNameFunctionT, Func<T1, string> getNameFunctionT1)
        {
            // New categorization with this one's names, so added categories are matched too.
            var matches = new PartCategorization<T1>();
            matches.CategoryNames = new List<string>(categoryNames);
            matches.CreateCategories();
            matches.InitializeParts();

            if (getNameFunctionT == null)
            {
                getNameFunctionT = (t) => { return t.ToString(); };
            }

            if (getNameFunctionT1 == null)
            {
                getNameFunctionT1 = (t) => { return t.ToString(); };
            }

            // Nodes with no name match hold default(T1) in the copy, so the tree shape is kept
            // even where items are missing.
            for (int i = 0; i < categories.Count; i++)
            {
                // The new instance has one category per name, as many as this one.
                matches.categories[i] = this.categories[i].Match(itemsToMatch, getNameFunctionT, getNameFunctionT1);
            }

            return matches;
        }

        /// <summary>
        /// Takes the given items and names and sorts them by attempting to evaluate them with the various tests such as Part.IsEngine.
        /// </summary>
        /// <param name="getNameFunction"></param>
        public void Categorize(IEnumerable<T> items, Func<T, string> getNameFunction)
        {
            // A null collection leaves everything unchanged and skips grouping.
            if (items == null) { return; }

            foreach (var item in items)
            {
                // The non-short-circuit | runs every test, so one item can be filed under several
                // categories; "LeftWing" goes to both RigidBodies and AeroWings. Only an item that
                // matches no test lands in Default. Each filing adds a new node, so the copies in
                // different categories are separate nodes.
                if (
                    addIf(PartCategorization<T>.partIsRigid, getNameFunction, item, this["RigidBodies"]) |
                    addIf(partIsAerofuselage, getNameFunction, item, this["AeroFuselages"]) |
                    addIf(partIsWingOrStabilizer, getNameFunction, item, this["AeroWings"]) |
                    addIf(partIsPropeller, getNameFunction, item, this["AeroPropeller"]) |
                    addIf(partIsWheel, getNameFunction, item, this["WheelHulls"]) |
                    addIf(partIsControlSurface, getNameFunction, item, this["ControlSurfaces"]) |
                    addIf(partInstrument, getNameFunction, item, this["Instruments"]) |
                    addIf(partIsGear, getNameFunction, item, this["LandingGears"]) |
                    addIf(partIsSwimmer, getNameFunction, item, this["Swimmers"]) |
                    addIf(partIsEngine, getNameFunction, item, this["Engines"])
                    )
                {
                }
                else
                {
                    categories.First().Add(item);
                }
            }

            GroupTogether(getNameFunction);
        }

        /// <summary>
        /// Attempts to group categorized items by common namespaces or other associations.
        /// </summary>
        /// <param name="getNameFunction"></param>
        public void GroupTogether(Func<T, string> getNameFunction)
        {
            // Order matters. groupRigids empties Default into the Fuselage rigid body first.
            // Control surfaces are attached last, so they are checked against the wing nodes still
            // at the top level after grouping.
            groupRigids(getNameFunction);
            groupCategory(this["AeroWings"], getNameFunction);
            groupCategory(this["LandingGears"], getNameFunction);
            groupAeroFuselages(getNameFunction);
            groupProps(getNameFunction);
            groupControlSurfacesToWings(this["AeroWings"], this["ControlSurfaces"],getNameFunction);
        }

        void groupControlSurfacesToWings(NestedItem<T> aerowings, NestedItem<T> controlSurfaces, Func<T, string> getNameFunction)
        {
            // Only the direct children of AeroWings are scanned, so wings nested by groupCategory
            // are not matched.
            foreach (var node in aerowings)
            {
                var nodeName = getNameFunction(node.Name);
                foreach (var ctrlItem in controlSurfaces)
                {
                    var name = getNameFunction(ctrlItem.Name);
                    // Control surfaces attach to the wing whose name matches after the word swap,
                    // e.g. "LeftAileron" to "LeftWing". A part in both lists is not put under itself.
                    if (name != nodeName && ((name.Replace("Aileron", "Wing") == nodeName) ||
                        (name.Replace("Flap", "Wing") == nodeName) ||
                        (name.Replace("Elevator", "Stabilizer") == nodeName) ||
                        (name.Replace("Rudder", "Stabilizer") == nodeName) ||
                        (name == "Rudder" && nodeName == "VerticalStabilizer") ||
                        (name == "Elevator" && nodeName == "HorizontalStabilizer")))
                    {
                        // The control surface node itself is added, so it stays in ControlSurfaces
                        // and also appears under the wing.
                        node.Add(ctrlItem);
                    }
                }

            }
        }

        void groupCategory(NestedItem<T> category, Func<T, string> getNameFunction)
        {
            // Count() is evaluated again on every pass, so items removed during grouping shorten
            // the loop.
            for (int i = 0; i < category.Count(); i++)
            {
                // Collects siblings that have the item's full name as a prefix, then siblings that
                // have its capitals as a prefix. With Wing, WingLeft and WingRight, item Wing
                // gives six hits, which Distinct reduces to three, and WingLeft and WingRight move
                // under Wing.
                var group = category.FilterStarsWith(category[i].Name, getNameFunction);
                group.AddRange(category.FilterStarsWith(shortCamel(category[i].Name, getNameFunction), getNameFunction));
                // Needs more than two matches; the item always matches itself, and may be counted
                // twice when its capitals begin its name. Each part is then nested only once.
                if (group.Count > 2)
                {
                    group = group.Distinct().ToList();
                    for (int j = 1; j < group.Count; j++)
                    {
                        // The first match in category order becomes the parent, and this is not
                        // always item i.
                        group.First().Add(group[j]);
                        category.Remove(group[j]);
                    }
                }
            }
        }

        void groupCategoryByDirections(NestedItem<T> category, Func<T, string> getNameFunction)
        {
            // Each direction slot starts without a value, so the first item of that direction
            // claims the slot.
            var directionDefault = new NestedItem<T>();
            var directionRight = new NestedItem<T>();
            var directionLeft = new NestedItem<T>();
            var directionUp = new NestedItem<T>();
            var directionDown = new NestedItem<T>();
            var directionFront = new NestedItem<T>();
            var directionBack = new NestedItem<T>();

            for (int i = 0; i < category.Count(); i++)
            {
                var item = category[i];

                // Tests run in this order and the first hit wins: Left, Right, Top/Upper,
                // Bottom/Lower, Front/Nose, Rear/Back, then the default slot. "LeftFrontWheel"
                // counts as left, and items with no direction nest under the first such item.
                if (partIsLeft(getNameFunction(item.Name)))
                {
                    if (PartCategorization<T>.addOrReplace(ref directionLeft, ref category, item))
                    {
                        // Removing an item shifts the next one into index i, so i is stepped back
                        // to visit it.
                        i--;
                    }
                    continue;
                }

                if (partIsRight(getNameFunction(item.Name)))
                {
                    if (PartCategorization<T>.addOrReplace(ref directionRight, ref category, item))
                    {
                        i--;
                    }
                    continue;
                }

                if (partIsTop(getNameFunction(item.Name)) || partIsUpper(getNameFunction(item.Name)))
                {
                    if (PartCategorization<T>.addOrReplace(ref directionUp, ref category, item))
                    {
                        i--;
                    }
                    continue;
                }

                if (partIsBottom(getNameFunction(item.Name)) || partIsLower(getNameFunction(item.Name)))
                {
                    if (PartCategorization<T>.addOrReplace(ref directionDown, ref category, item))
                    {
                        i--;
                    }
                    continue;
                }

                if (partIsFront(getNameFunction(item.Name)) || partIsNose(getNameFunction(item.Name)) )
                {
                    if (PartCategorization<T>.addOrReplace(ref directionFront, ref category, item))
                    {
                        i--;
                    }
                    continue;
                }


                if (partIsRear(getNameFunction(item.Name)) || partIsBack(getNameFunction(item.Name)))
                {
                    if (PartCategorization<T>.addOrReplace(ref directionBack, ref category, item))
                    {
                        i--;
                    }
                    continue;
                }

                if (PartCategorization<T>.addOrReplace(ref directionDefault, ref category, item))
                {
                    i--;
                }
            }
        }

        void groupRigids(Func<T, string> getNameFunction)
        {
            // Default items are moved only when a rigid body named exactly Fuselage exists.
            var fuselage = findFuselage(getNameFunction);
            if (fuselage != null)
            {
                foreach (var item in Default)
                {
                    // These are the Default nodes themselves. They become children of the
                    // RigidBodies fuselage node, which is a separate node from the Fuselage entry
                    // in AeroFuselages.
                    fuselage.Add(item);
                }

                Default.Clear();
                groupCategory(this["AeroFuselages"], getNameFunction);
            }

        }

        void groupProps(Func<T, string> getNameFunction)
        {
            // Propellers are grouped only by direction, not by shared names.
            groupCategoryByDirections(this["AeroPropeller"], getNameFunction);
        }

        void groupAeroFuselages(Func<T, string> getNameFunction)
        {
            // Fuselages are grouped first by shared prefixes, then by direction.
            groupCategory(this["AeroFuselages"], getNameFunction);
            groupCategoryByDirections(this["AeroFuselages"], getNameFunction);

            // With more than one fuselage entry, any entry whose name contains Glass is nested
            // under the first entry and removed. i is stepped back because RemoveAt shifts the
            // rest.
            if (this["AeroFuselages"].Count > 1)
            {
                for (int i = 0; i < this["AeroFuselages"].Count(); i++)
                {
                    if ((this["AeroFuselages"][i].Name != null) && getNameFunction(this["AeroFuselages"][i].Name).Contains("Glass"))
                    {
                        this["AeroFuselages"].First().Add(this["AeroFuselages"][i]);
                        this["AeroFuselages"].RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        string shortCamel(T obj, Func<T, string> getNameFunction)
        {
            var shortName = "";
            var name = getNameFunction(obj);
            for (int i = 0; i < name.Length; i++)
            {
                var ch = name[i];
                // Keeps every character equal to its upper-case form, so digits and symbols stay
                // too; LeftWing_2 gives LW_2.
                if (ch.ToString().ToUpper() == ch.ToString())
                {
                    shortName += ch.ToString();
                }
            }

            return shortName;
        }

        NestedItem<T> findFuselage(Func<T, string> getNameFunction)
        {
            foreach (var item in this["RigidBodies"])
            {
                // An exact, case-sensitive match on the direct children of RigidBodies; nested
                // nodes are not searched.
                if (getNameFunction(item.Name) == "Fuselage")
                {
                    return item;
                }
            }

            return null;
        }

        static bool addOrReplace(ref NestedItem<T> addToGroup, ref NestedItem<T> removeFromGroup, NestedItem<T> item)
        {
            // An empty slot (null value or empty text) takes the item itself as its head through
            // ref and returns false, which leaves the item in its category. A filled slot removes
            // the item from the category, nests it under the head and returns whether the removal
            // happened. For LeftBlade1 then LeftBlade2, the first becomes the head and the second
            // moves under it.
            if (addToGroup == null || addToGroup.Name == null ||  string.IsNullOrEmpty(addToGroup.Name.ToString()))
            {
                addToGroup = item;
                return false;
            }
            else
            {
                var returnValue = removeFromGroup.Remove(item);
                addToGroup.Add(item);
                return returnValue;
            }
        }

        public static TreeNode ToTreeNodes(List<List<T>> items)
        {
            return new TreeNode();
        }

        bool addIf(Func<string, bool> query, Func<T, string> getNameFunction, T obj, NestedItem<T> addTo)
        {
            // The item is added as a new child node holding the item as its value.
            if (query(getNameFunction(obj)))
            {
                addTo.Add(obj);
                return true;
            }

            return false;
        }

        static bool partIsRigid(string name)
        {
            // Fuselage, wing and stabilizer parts all count as rigid bodies, so each also lands in
            // its own category.
            return name.Contains("Fuselage") ||
                   name.Contains("Wing") ||
                   name.Contains("Stabilizer");
        }

        bool partIsAerofuselage(string name)
        {
            // Glass counts as fuselage unless LW or RW appears anywhere in the name, which keeps
            // those parts out of the fuselages.
            return name.Contains("Fuselage") || (name.Contains("Glass") && !(name.Contains("LW") || name.Contains("RW"))) || name.Contains("Canopy");
        }

        bool partIsWingOrStabilizer(string name)
        {
            // LW and RW count here only as name prefixes.
            return name.Contains("Wing") || name.Contains("Stabilizer") || name.StartsWith("LW") || name.StartsWith("RW");
        }

        bool partIsPropeller(string name)
        {
            // Blade and spinner parts are filed together with propellers.
            return name.Contains("Propeller") || name.Contains("Blade") || name.Contains("Spinner");
        }

        bool partIsWheel(string name)
        {
            return name.Contains("Wheel");
        }

        bool partIsControlSurface(string name)
        {
            return name.Contains("Aileron") ||
                   name.Contains("Elevator") ||
                   name.Contains("Rudder") ||
                   name.Contains("Flap");
        }

        bool partInstrument(string name)
        {
            return name.Contains("Indicator") ||
                   name.Contains("Needle") ||
                   name.Contains("Gauge") ||
                   name.Contains("Display");
        }

        bool partIsGear(string name)
        {
            // LG, RG and FG count as gear only at the start of the name.
            return name.Contains("Gear") || name.StartsWith("LG") || name.StartsWith("RG") || name.StartsWith("FG");
        }

        bool partIsSwimmer(string name)
        {
            return name.Contains("Swimmer") || name.Contains("Float");
        }

        bool partIsEngine(string name)
        {
            return name.Contains("Engine") || name.Contains("Turbine") || name.Contains("Motor");
        }

        /// <summary>
        /// Direction tests are plain case-sensitive substring checks used by
        /// groupCategoryByDirections.
        /// </summary>
        bool partIsLeft(string name)
        {
            return name.Contains("Left");
        }

        bool partIsRight(string name)
        {
            return name.Contains("Right");
        }

        bool partIsTop(string name)
        {
            return name.Contains("Top");
        }

        bool partIsUpper(string name)
        {
            return name.Contains("Upper");
        }

        bool partIsLower(string name)
        {
            return name.Contains("Lower");
        }

        bool partIsBottom(string name)
        {
            return name.Contains("Bottom");
        }

        bool partIsFront(string name)
        {
            return name.Contains("Front");
        }

        bool partIsNose(string name)
        {
            return name.Contains("Nose");
        }

        bool partIsRear(string name)
        {
            return name.Contains("Rear");
        }

        bool partIsBack(string name)
        {
            return name.Contains("Back");
        }

        bool partIsTail(string name)
        {
            return name.Contains("Tail");
        }        

        #region Part Categories -> Booleans
        public bool HasFlaps() { return false; }

        public bool HasEngine() { return false; }

        public bool HasGear() { return false; }

        public bool HasRetracts() { return false; }

        public bool HasAutopilot() { return false; }

        public bool HasGliderEngine() { return false; }

        public bool HasTowingHook() { return false; }

        public bool HasWheelBrake() { return false; }

        public bool HasVTail() { return false; }

        public bool HasButterfly() { return false; }

        public bool HasSmoker() { return false; }

        public bool HasFloats() { return false; }

        public bool HasJetEngines() { return false; }
        #endregion
    }
}
