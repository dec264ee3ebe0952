using System;
using ORiN2.ManagedCAO;

namespace Example
{
	/// <summary>
	/// Walks down from the engine to a controller on the stand-in's provider, then uses a
	/// variable and a robot.
	/// </summary>
	class Program
	{
		static void Main()
		{
			CCaoEngine engine = new CCaoEngine();
			CCaoWorkspace workspace = engine.Workspaces[0];
			Console.WriteLine("Workspace: " + workspace.Name);

			CCaoController controller = workspace.AddController("RC1", "StandIn");
			Console.WriteLine("Controller: " + controller.Name);

			CCaoVariable variable = controller.AddVariable("I1", "");
			variable.Value = 42;
			Console.WriteLine("Variable " + variable.Name + " = " + variable.Value + " at " + variable.DateTime);

			CCaoRobot robot = controller.AddRobot("Arm", "");
			robot.Move(1, "P(100, 200, 300)", "");
			Console.WriteLine("Robot " + robot.Name + " moved to P(100, 200, 300)");

			engine.Dispose();
			Console.WriteLine("Engine disposed");
		}
	}
}
