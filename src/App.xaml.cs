using System.Windows;

namespace ShowStopper;

public partial class App : Application
{
}
