// Stand-in for the Xceed WPF toolkit's up/down boxes: a number box for one byte.
namespace Xceed.Wpf.Toolkit
{
    public class ByteUpDown : Primitives.UpDownBase<byte>
    {
    }
}
