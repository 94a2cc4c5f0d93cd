using EmulatedAerofly;
using System;

namespace TemplateFinder
{
    /// <summary>
    /// Application entry point; Main is empty, so starting the program does nothing.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
        }
    }
}
