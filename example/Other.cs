public static partial class Scenes {
	static void Select() { }
	static void StartGate() { }
	static void Kit() { }
	static void Santa() { }
}
