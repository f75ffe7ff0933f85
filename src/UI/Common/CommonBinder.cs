/*
 * Defines a static BindAll entry point whose body registers no bindings.
 */
using FairyGUI;


namespace UI.Common
{
    public class CommonBinder
    {
        public static void BindAll()
        {
        }
    }
}
