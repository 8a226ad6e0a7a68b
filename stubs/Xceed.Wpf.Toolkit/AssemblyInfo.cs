// Stand-in for the Xceed WPF toolkit's up/down boxes: the XAML namespace the option controls use.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
