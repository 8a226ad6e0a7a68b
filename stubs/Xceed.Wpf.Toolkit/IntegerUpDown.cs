// Stand-in for the Xceed WPF toolkit's up/down boxes: a number box for an int.
namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : Primitives.UpDownBase<int>
    {
    }
}
