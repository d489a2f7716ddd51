namespace Tests { public class ProbeE : GameTest { [Xunit.Fact] public void P() {
  Start();
  foreach (var l in Printed) System.Console.WriteLine("P| " + l);
} } }
