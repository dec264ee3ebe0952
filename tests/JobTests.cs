/*
 * Exercises the managed wrappers from end to end over the in-memory CAO classes. Each test builds
 * a new CCaoEngine and walks down through Workspaces[0] to a controller on the StandIn provider,
 * most often through Wrapper.AddController, which names it "RC". It then checks what the wrapper
 * hands back and, through Wrapper.Field, the raw object behind it. Calls on robots, tasks and
 * commands are checked against the raw object's Calls list, where each entry is the call's name
 * followed by its arguments. The removal and dispose tests expect a released wrapper to throw
 * NullReferenceException on its next member access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ORiN2.interop.CAO;
using ORiN2.ManagedCAO;
using Xunit;

namespace ManagedCAO.Tests
{
	/// <summary>
	/// One test a job of the library, each walking down from a new engine as a user does.
	/// </summary>
	public class JobTests
	{
		[Fact]
		public void EngineIsMadeOnFirstUseAndReportsItsStatus()
		{
			CCaoEngine engine = new CCaoEngine();
			// The raw engine is still null right after construction and is expected to exist once
			// the wrapper has been used below.
			Assert.Null(Wrapper.Field<CaoEngine>(engine, "_rawCaoEngine"));
			// Taken before the first use, so the raw engine's start time, which is recorded when
			// that engine is made, must fall between this and the status's current time.
			DateTime before = DateTime.Now;

			CCaoEngineStatus status = engine.EngineStatus;
			Wrapper.AddController(engine).AddVariable("I1", "");

			Assert.NotNull(Wrapper.Field<CaoEngine>(engine, "_rawCaoEngine"));
			Assert.Equal(Environment.MachineName, status.ComputerName);
			Assert.Equal(typeof(CaoEngine).Assembly.GetName().Version.ToString(), status.Version(""));
			Assert.InRange(status.StartDateTime, before, status.CurrentDataTime);
			// Counts walk the raw engine's whole tree and match on the type name "Cao" + kind, so
			// "Controller" counts the one CaoController added above.
			Assert.Equal(1, status.ObjectCounts("Controller"));
			Assert.Equal(new[] { "I1" }, (string[])status.Values("Variable"));
			// Execute on a raw object records the call and returns its parameter, so 7 comes back.
			Assert.Equal(7, engine.Execute("Echo", 7));
		}

		[Fact]
		public void WorkspacesListTheExistingAndTheAddedOnes()
		{
			CCaoEngine engine = new CCaoEngine();
			// The raw engine is made with one workspace named "Workspace", so that one sits at
			// index 0 and the added one at index 1.
			CCaoWorkspace existing = engine.Workspaces[0];

			CCaoWorkspace added = engine.AddWorkspace("W2", "");

			Assert.Equal(new[] { existing, added }, engine.Workspaces);
			Assert.Same(existing, engine.Workspaces["Workspace"]);
			Assert.Same(added, engine.Workspaces[1]);
			Assert.Same(added, engine.Workspaces["W2"]);
			// The raw workspace offers only the StandIn provider.
			Assert.Equal(new[] { "StandIn" }, added.GetProviderNames(""));
			Assert.Equal("x", added.Execute("Echo", "x"));
		}

		[Fact]
		public void ControllerIsConnectedThroughTheProvider()
		{
			CCaoWorkspace workspace = new CCaoEngine().Workspaces[0];

			CCaoController rc1 = workspace.AddController("RC1", "StandIn");
			// Both overloads are expected to connect; this one also passes a machine and an
			// option.
			CCaoController rc2 = workspace.AddController("RC2", "StandIn", "localhost", "");
			rc1.Tag = "tag";
			rc1.ID = 5;
			rc1.AddVariable("V", "");
			rc1.AddRobot("R", "");
			rc1.AddTask("T", "");
			rc1.AddFile("F", "");
			rc1.AddExtension("E", "");
			rc1.AddCommad("C", "");

			Assert.Equal(new[] { rc1, rc2 }, workspace.Controllers);
			Assert.Equal("RC2", rc2.Name);
			// Index is the position in the raw collection, so the second controller added is 1.
			Assert.Equal(1, rc2.Index);
			Assert.Equal(0, rc1.Attribute);
			// Help is the raw object's type name, and Attribute is always 0 there.
			Assert.Equal("CaoController", rc1.Help);
			Assert.Equal("tag", rc1.Tag);
			Assert.Equal(5, rc1.ID);
			Assert.Equal(new[] { "V" }, rc1.GetVariableNames(""));
			Assert.Equal(new[] { "R" }, rc1.GetRobotNames(""));
			Assert.Equal(new[] { "T" }, rc1.GetTaskNames(""));
			Assert.Equal(new[] { "F" }, rc1.GetFileNames(""));
			Assert.Equal(new[] { "E" }, rc1.GetExtensionNames(""));
			Assert.Equal(new[] { "C" }, rc1.GetCommandNames(""));
			// Each controller holds its own variables, so RC2 lists none of RC1's.
			Assert.Empty(rc2.GetVariableNames(""));
			Assert.Equal(3, rc1.Execute("Echo", 3));
		}

		[Fact]
		public void UnknownProviderThrowsAndLeavesTheControllersAsTheyWere()
		{
			CCaoEngine engine = new CCaoEngine();
			CCaoController rc = Wrapper.AddController(engine);
			CCaoControllers controllers = engine.Workspaces[0].Controllers;

			// The raw controllers collection checks the provider before it adds anything. The
			// COMException therefore leaves one controller, no RC2 and a count of 1.
			Assert.Throws<COMException>(() => engine.Workspaces[0].AddController("RC2", "Nope"));

			Assert.Equal(new[] { rc }, controllers);
			Assert.Null(controllers["RC2"]);
			Assert.Equal(1, engine.EngineStatus.ObjectCounts("Controller"));
		}

		[Fact]
		public void VariablesReadBackWhatWasWrittenUnderEveryOwner()
		{
			CCaoController rc = Wrapper.AddController(new CCaoEngine());
			CCaoRobot robot = rc.AddRobot("R", "");
			CCaoTask task = rc.AddTask("T", "");
			CCaoFile file = rc.AddFile("F", "");
			CCaoExtension extension = rc.AddExtension("E", "");
			// One variable goes under each kind of owner; the extension's is added through its
			// Variables collection.
			CCaoVariable[] variables =
			{
				rc.AddVariable("V0", ""),
				robot.AddVariable("V1", ""),
				task.AddVariable("V2", ""),
				file.AddVariable("V3", ""),
				extension.Variables.Add("V4", ""),
			};

			foreach (CCaoVariable variable in variables)
			{
				DateTime before = DateTime.Now;
				// Writing stamps the raw variable's time, so DateTime must fall between the two
				// readings taken around the write.
				variable.Value = variable.Name + "=12.5";
				DateTime after = DateTime.Now;

				Assert.Equal(variable.Name + "=12.5", variable.Value);
				Assert.InRange(variable.DateTime, before, after);
				// Microsecond is the remainder of ticks within the second divided by 10, since a
				// tick is 100 ns: a remainder of 1,234,567 ticks gives 123,456.
				Assert.Equal(variable.DateTime.Ticks % TimeSpan.TicksPerSecond / 10, variable.Microsecond);
			}
			// Each owner keeps its own collection, so each lists only the one variable added under
			// it.
			Assert.Equal(new[] { "V0" }, rc.GetVariableNames(""));
			Assert.Equal(new[] { "V1" }, robot.GetVariableNames(""));
			Assert.Equal(new[] { "V2" }, task.GetVariableNames(""));
			Assert.Equal(new[] { "V3" }, file.GetVariableNames(""));
			Assert.Equal(new[] { "V4" }, extension.GetVariableNames(""));
		}

		[Fact]
		public void RobotCallsReachTheRobotWithTheirArguments()
		{
			CCaoRobot robot = Wrapper.AddController(new CCaoEngine()).AddRobot("Arm", "");

			robot.Move(2, "P1", "Speed=50");
			robot.Rotate("XY", 90f, "P0", "r");
			robot.Speed(-1, 50f);
			robot.GoHome();
			robot.Halt("h");
			robot.Hold("ho");
			robot.Unhold("u");
			robot.Unchuck("c");
			// Execute is recorded on the same list, after the eight robot calls.
			Assert.Equal(4, robot.Execute("Echo", 4));

			List<object[]> calls = Wrapper.Field<CaoRobot>(robot, "_rawCaoRobot").Calls;
			// Entries come in call order. 90f and 50f must stay floats, because element-wise
			// Equals would not match a boxed double.
			Assert.Equal(new[]
			{
				new object[] { "Move", 2, "P1", "Speed=50" },
				new object[] { "Rotate", "XY", 90f, "P0", "r" },
				new object[] { "Speed", -1, 50f },
				new object[] { "GoHome" },
				new object[] { "Halt", "h" },
				new object[] { "Hold", "ho" },
				new object[] { "Unhold", "u" },
				new object[] { "Unchuck", "c" },
				new object[] { "Execute", "Echo", 4 },
			}, calls);
		}

		[Fact]
		public void TaskCallsReachTheTaskWithTheirArguments()
		{
			CCaoTask task = Wrapper.AddController(new CCaoEngine()).AddTask("Main", "");

			task.Start(1, "s");
			task.Stop(2, "t");
			task.Delete("d");
			Assert.Equal(5, task.Execute("Echo", 5));

			// FileName is the task's name with ".txt" appended.
			Assert.Equal("Main.txt", task.FileName);
			Assert.Equal(new[]
			{
				new object[] { "Start", 1, "s" },
				new object[] { "Stop", 2, "t" },
				new object[] { "Delete", "d" },
				new object[] { "Execute", "Echo", 5 },
			}, Wrapper.Field<CaoTask>(task, "_rawCaoTask").Calls);
		}

		[Fact]
		public void FileContentsRoundTripAndCopyMoveDeleteActOnTheControllersFiles()
		{
			CCaoController rc = Wrapper.AddController(new CCaoEngine());
			DateTime before = DateTime.Now;
			// Taken ahead of AddFile, so the raw file's creation time lies between this and the
			// first write.
			CCaoFile file = rc.AddFile("prog.txt", "");

			file.Value = "MOVE P1";
			// The write stamps the modified time; the Value read below stamps the accessed time,
			// which therefore can't be earlier.
			DateTime written = file.DateLastModified;
			CCaoFile sub = file.AddFile("sub.csv", "");

			Assert.Equal("MOVE P1", file.Value);
			Assert.InRange(file.DateCreated, before, written);
			Assert.InRange(file.DateLastAccessed, written, DateTime.Now);
			// Size is the length of the contents as a string, and "MOVE P1" has 7 characters.
			Assert.Equal(7, file.Size);
			// Type is the name's extension without its dot.
			Assert.Equal("txt", file.Type);
			Assert.Equal("MOVE P1", file.Run(""));
			// A sub-file's path is its parent's path, a slash and its own name. prog.txt sits
			// directly under the controller, so its path is its name alone.
			Assert.Equal("prog.txt/sub.csv", sub.Path);
			Assert.Equal(new[] { "sub.csv" }, file.GetFileNames(""));

			// Copy adds the new file to the same collection after the original, and Move only
			// renames in place, so the order is moved.txt, copy.txt.
			file.Copy("copy.txt", "");
			file.Move("moved.txt", "");
			Assert.Equal(new[] { "moved.txt", "copy.txt" }, rc.GetFileNames(""));
			Assert.Same(file, rc.Files["moved.txt"]);

			// Delete takes the file out of the controller's collection.
			file.Delete("");
			Assert.Equal(new[] { "copy.txt" }, rc.GetFileNames(""));
		}

		[Fact]
		public void ExtensionHoldsItsOwnVariables()
		{
			CCaoController rc = Wrapper.AddController(new CCaoEngine());
			CCaoExtension extension = rc.AddExtension("Ext", "");

			CCaoVariable variable = extension.Variables.Add("Mode", "");
			variable.Value = "on";

			Assert.Same(extension, rc.Extensions["Ext"]);
			Assert.Equal(new[] { "Mode" }, extension.GetVariableNames(""));
			Assert.Equal("on", extension.Variables["Mode"].Value);
			// The extension's variables are its own, so the controller lists none.
			Assert.Empty(rc.GetVariableNames(""));
		}

		[Fact]
		public void CommandRunsWithTheParametersGiven()
		{
			CCaoCommand command = Wrapper.AddController(new CCaoEngine()).AddCommad("Cmd", "");

			command.Parameters = new object[] { 1, "a" };
			// Execute records the call, copies Parameters into Result and sets State to 1. Cancel
			// then sets it to 2, and Timeout is always 0.
			command.Execute(3);

			Assert.Equal(new object[] { 1, "a" }, command.Result);
			Assert.Equal(1, command.State);
			Assert.Equal(0, command.Timeout);
			command.Cancel();
			Assert.Equal(2, command.State);
			Assert.Equal(new[] { new object[] { "Execute", 3 }, new object[] { "Cancel" } },
				Wrapper.Field<CaoCommand>(command, "_rawCaoCommand").Calls);
		}

		[Fact]
		public void RemovalReleasesTheWrapperAndRemovesTheItemOnTheController()
		{
			CCaoController rc = Wrapper.AddController(new CCaoEngine());
			CCaoVariables variables = rc.Variables;
			CCaoVariable a = rc.AddVariable("A", "");
			CCaoVariable b = rc.AddVariable("B", "");
			CCaoVariable c = rc.AddVariable("C", "");

			Assert.Equal(3, variables.Count);
			Assert.Equal(new[] { a, b, c }, variables);
			Assert.Same(b, variables[1]);
			Assert.Same(c, variables["C"]);
			Assert.True(variables.Contains(a));

			// Removing by name releases that wrapper, so reading its Value throws, and also takes
			// the item off the raw controller.
			Assert.True(variables.Remove("A"));
			Assert.Throws<NullReferenceException>(() => a.Value);
			Assert.False(variables.Contains(a));
			Assert.Equal(new[] { "B", "C" }, rc.GetVariableNames(""));

			// Once A is gone the list is B, C, so index 1 removes C.
			Assert.True(variables.Remove(1));
			Assert.Throws<NullReferenceException>(() => c.Value);
			Assert.Equal(new[] { "B" }, rc.GetVariableNames(""));

			// Clear releases every remaining wrapper and empties the raw collection.
			variables.Clear();
			Assert.Throws<NullReferenceException>(() => b.Value);
			Assert.Equal(0, variables.Count);
			Assert.Empty(rc.GetVariableNames(""));
		}

		[Fact]
		public void MissingItemGivesNullOrFalseAndTouchesNothing()
		{
			CCaoController rc = Wrapper.AddController(new CCaoEngine());
			CCaoVariable a = rc.AddVariable("A", "");
			a.Value = 1;

			// A name or index that isn't held gives null from the indexer and false from Remove,
			// and leaves A and its value as they were.
			Assert.Null(rc.Variables["missing"]);
			Assert.Null(rc.Variables[5]);
			Assert.False(rc.Variables.Remove("missing"));
			Assert.False(rc.Variables.Remove(5));

			Assert.Equal(new[] { a }, rc.Variables);
			Assert.Equal(new[] { "A" }, rc.GetVariableNames(""));
			Assert.Equal(1, a.Value);
		}

		[Fact]
		public void DisposeReleasesTheWholeTreeAndASecondDisposeDoesNothing()
		{
			CCaoEngine engine = new CCaoEngine();
			CCaoController rc = Wrapper.AddController(engine);
			CCaoVariable variable = rc.AddRobot("Arm", "").AddVariable("V", "");
			CaoEngine raw = Wrapper.Field<CaoEngine>(engine, "_rawCaoEngine");

			engine.Dispose();
			// The second Dispose must do nothing and throw nothing.
			engine.Dispose();

			// Wrappers at every depth are released, down to a robot's variable.
			Assert.Throws<NullReferenceException>(() => variable.Value);
			Assert.Throws<NullReferenceException>(() => rc.Name);
			Assert.Null(Wrapper.Field<CaoEngine>(engine, "_rawCaoEngine"));
			// The raw engine kept in hand still counts itself, because its tree starts at the
			// engine, but it is expected to hold no workspace any more.
			Assert.Equal(1, raw.EngineStatus.get_ObjectCounts("Engine"));
			Assert.Equal(0, raw.EngineStatus.get_ObjectCounts("Workspace"));
		}

		[Fact]
		public void ContainerDisposesTheEngineItHolds()
		{
			Container container = new Container();
			// Both engines are added to the container, and disposing the container disposes each
			// of them.
			CCaoEngine engine = new CCaoEngine(container);
			CCaoVariable variable = Wrapper.AddController(engine).AddVariable("V", "");
			// This engine is never used, so its raw engine is expected to stay null.
			CCaoEngine unused = new CCaoEngine(container);

			container.Dispose();
			// A Dispose after the container's must do nothing.
			engine.Dispose();

			Assert.Throws<NullReferenceException>(() => variable.Value);
			Assert.Null(Wrapper.Field<CaoEngine>(engine, "_rawCaoEngine"));
			Assert.Null(Wrapper.Field<CaoEngine>(unused, "_rawCaoEngine"));
			// The container is expected to hold no component once it is disposed.
			Assert.Empty(container.Components);
		}
	}
}
