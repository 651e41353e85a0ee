using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is global state: one test at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class AppTest {
	readonly StringWriter log = new StringWriter();

	protected AppTest() {
		Engine.Reset();
		Console.SetOut(log);
	}

	/// <summary>
	/// The app started as the example starts it, with ARScene loaded.
	/// </summary>
	protected static void Launch(int width = 1920, int height = 1200) {
		Program.Start(width, height);
		Engine.Run(1.5f);
	}

	protected static void Do(params string[] lines) {
		foreach (string line in lines)
			Program.Execute(line);
	}

	protected static T Get<T>(string name) where T : Component {
		return Program.Find(name).GetComponent<T>();
	}

	protected static VisibilityController[] Parts(string side) {
		return Program.Find(side + "MasterNull").GetComponentsInChildren<VisibilityController>();
	}

	protected string Log { get { return log.ToString(); } }

	protected int Count(string line) {
		return Log.Split('\n').Count(l => l.TrimEnd('\r') == line);
	}
}
