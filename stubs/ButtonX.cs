// Stand-in for DevComponents.DotNetBar.ButtonX, a commercial control library that is not served
// here: a plain button.
namespace DevComponents.DotNetBar
{
    public class ButtonX : System.Windows.Forms.Button
    {
    }
}
