/*
 * Holds one process-wide IMainUI reference in a public static field that callers set and read.
 */
using VangstenApp.Domain.UI.Contracts;

namespace VangstenApp.Domain.UI
{
    public class MainUI
    {
        public static IMainUI UI;
    }
}
