namespace Tests { public class TmpF : GameTest { [Xunit.Fact] public void Dump() { Start(); Run("tap CanvasBottomBox.OpenBonus"); System.IO.File.WriteAllLines("/tmp/tmpF.txt", Printed); } } }
