using System;
using System.IO;
using System.Windows.Forms;

namespace QuariLor
{
  internal static class Program
  {
    [STAThread]
    private static void Main()
    {
      Application.EnableVisualStyles(); Application.SetCompatibleTextRenderingDefault(false);
      DemoEngine engine;
      // A damaged, mismatched or rolled-back stored state is refused by the engine; the program then ends.
      try { engine = new DemoEngine(new ProtectedStateStore(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RALLATOR"), @"Software\RALLATOR\Demo"), new SystemClock()); }
      catch (InvalidOperationException ex) { Theme.Error(null, ex); return; }
      Application.Run(new MainForm(engine));
    }
  }
}
