// Stand-in for CustomStackLayout.Forms.Plugin: a StackLayout with rounded corners (the look is not drawn).
using Xamarin.Forms;

namespace CustomStackLayout.Forms.Plugin
{
    public class RoundedStackLayout : StackLayout
    {
    }
}
