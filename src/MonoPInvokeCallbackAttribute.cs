/* The MonoPInvokeCallback attribute is used for
 * back-to-native style calls. You'll do things like:
 * 
 * [MonoPInvokeCallback(typeof(YourDelegateType)]
 * public static void SomeCallbackMethod(int arg1) {
 *    ...
 * }
 * 
 * public static int main(string[] args) {
 *    ...
 *    YourCallSetupMethod(..., SomeCallbackMethod);
 *    ...
 * }
 * 
 * Calls to C code can then use the function pointer directly as one of the arguments
 * and C can invoke that function.
 * 
 * This is needed only when the callback comes from a different thread and Mono needs
 * the name of a static method that it can do static voodoo allocation from the correct
 * AppDomain.
 * 
 */
using System;

// Sadly, Mono doesn't have this attribute on iOS, so let's declare it here.
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    /// <summary>
    /// The delegate type is accepted but never stored; nothing in this class reads it back, so only
    /// the attribute's presence on a method counts.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
