// Stand-in for Unity's Android bridge (AndroidJavaClass / AndroidJavaObject): static calls on a
// Java class are printed instead of run on a device, and Dispose has no native reference to free.
namespace UnityEngine {
	public class AndroidJavaObject : System.IDisposable {
		readonly string name;

		internal AndroidJavaObject(string name) { this.name = name; }

		public void Dispose() { }

		public override string ToString() { return name; }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }

		// The object stands for the static field, e.g. the current activity.
		public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(this + "." + field); }

		public void CallStatic(string method, params object[] args) {
			Debug.Log("android: " + this + "." + method + "(" + string.Join(", ", args) + ")");
		}
	}
}
