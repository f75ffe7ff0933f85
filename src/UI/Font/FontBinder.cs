/*
 * Defines a static BindAll entry point whose body registers no bindings.
 */
using FairyGUI;

namespace UI.Font
{
    public class FontBinder
    {
        public static void BindAll()
        {
        }
    }
}
