/*
 * Collects debugging helpers for a Unity scene, built around breakable coroutines. A coroutine
 * started through Coroutine.StartBreakableCoroutine is stepped by a wrapper. Whenever it yields a
 * BreakCoroutine marker, the wrapper waits frame by frame while the shared static BreakAll flag is
 * set. ScriptDebugger flips that flag from the Pause key or an on-screen toggle, and Debugable
 * runs a coroutine that yields the marker after every step. RemoteProperty reads and writes a
 * named property by reflection, which CopyPaste uses to copy one component's property onto another
 * every frame; EDebug forwards Debug calls only inside the editor, FileLogger rewrites a log file,
 * and Spline redraws a LineRenderer each frame.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ExtendableClass : MonoBehaviour {

	protected int subClassAccess = 0;

    #region publicEditable
    // Anything we want changed easily from the inspector.
    public int publicEditableAccess = 5;
	/// <summary>
	/// Reports twice the inspector value, and the private setter halves with integer division, so
	/// setting 7 stores 3, which then reads back as 6.
	/// </summary>
	public int PublicPropertyAccess{
		get{
			return publicEditableAccess*2;
		}
		private set{
			publicEditableAccess = value/2;
		}
    }
    #endregion

    #region MonoBehaviour
    void Awake(){
	
	}

	// Use this for initialization
	void Start () {
	
	}
    #endregion

    #region private

    void PrivateMethod(){
	
	}

	#endregion

	#region protected

	protected void ProtectedMethod(){
		
	}

	#endregion


	#region public

	public void PublicMethod(){
	
	}

	#endregion


	#region Unity_Coroutines

	// typically this should not have to be public (which it isn't).  If we absolutly have to access this function somewhere
	// Use the StartCoroutine(SomeCoroutine) 
	IEnumerator SomeCoroutine(int someStartValue){
		// Each pass waits one frame, then one second, then decrements. Reaching 4 stops the
		// coroutine before the work below: a start of 5 ends on its second pass, while a start of
		// 3 counts down to 0 and then logs the work. A start of 0 or less logs the work at once.
		while(someStartValue > 0){
			if(someStartValue == 4){
				Debug.Log ("Ending coroutine...");
				yield break;
			}
			yield return null;
			yield return new WaitForSeconds(1.0f);
			someStartValue--;
		}

		Debug.Log ("Do some stuff");
		Debug.Log ("Do some more stuff");

		Debug.Log ("Ending coroutine...");
		yield break;
	}

	IEnumerator CoroutineBlockingSubroutines(){
		return null;
	}

	#endregion

}
/// <summary>
/// Resolves the property once, in the constructor, by name on the host's runtime type; Get and Set
/// then reuse that PropertyInfo, and Get casts the boxed value to T. If no public property has that
/// name, the PropertyInfo is null and later Get or Set calls throw.
/// </summary>
public class RemoteProperty<T> : IRemoteValue<T>
{
    private System.Reflection.PropertyInfo hostPropertyInfo;
    private object remoteHostObject;

    public RemoteProperty(object hostObject, string hostProperty)
    {
        remoteHostObject = hostObject;

        System.Type t = remoteHostObject.GetType();
        hostPropertyInfo = t.GetProperty(hostProperty);
    }

    public T Value
    {
        get { return Get(); }
        set { Set(value); }
    }

    public T Get()
    {
        return (T)hostPropertyInfo.GetValue(remoteHostObject, null);
    }

    public void Set(T value)
    {
        hostPropertyInfo.SetValue(remoteHostObject, value, null);
    }
}
public class RCom
{
    public GameObject GameObject;
    public string Component;
}
public class RVar
{
    public string Name;
    public RVar Variable;
}

public class CopyPaste : MonoBehaviour
{
    public Component FromComponent;
    /// <summary>
    /// Must name a property, not a field, because RemoteProperty looks members up with GetProperty.
    /// </summary>
    public string FromVariable;
    public Component ToComponent;
    public string ToVariable;

    private RemoteProperty<object> from;
    private RemoteProperty<object> to;

    public void Start()
    {
        // Resolved once here, so changing the component or member names after Start has no effect
        // on what is copied.
        from = new RemoteProperty<object>(FromComponent, FromVariable);
        to = new RemoteProperty<object>(ToComponent, ToVariable);
    }

    public void Update()
    {
        if (FromComponent != null && ToComponent != null)
        {
            // Copies on every frame with no change check, so the target keeps following the source
            // for as long as both components are set.
            to.Value = from.Value;
        }
    }
}

public class Debugable : MonoBehaviour {

	int stepCount = 0;

	#region unity

	/// <summary>
	/// Going through the wrapper is what makes the BreakCoroutine markers that WorkingThread yields
	/// take effect.
	/// </summary>
	void Start() {
		// instead of StartCoroutine(WorkingThread());
		CoroutineUtility.Coroutine.StartBreakableCoroutine(this, WorkingThread());

	}

	#endregion

	/// <summary>
	/// Loops forever, logging and counting one step before each marker. While BreakAll is set the
	/// wrapper holds the loop between steps; otherwise the nested wait ends on its first check.
	/// </summary>
	IEnumerator WorkingThread() {

		Debug.Log("Starting work");
		stepCount = 0;

		while(true) {

			Debug.Log("Work step");
			stepCount ++;
			yield return new CoroutineUtility.BreakCoroutine();
		}
	}
}

public class ScriptDebugger : MonoBehaviour {
 /// <summary>
 /// Counts active objects of T through FindObjectsOfType and throws when there are two or more;
 /// zero instances pass.
 /// </summary>
 public static void EnsureOneInstance<T>() where T : MonoBehaviour{

		if(GetInstanceCount<T>() > 1){
			throw new System.Exception("More than one " + typeof(T).Name + " object in the scene.");
		}
	}
	
	public static int GetInstanceCount<T>() where T : MonoBehaviour{		
		var objs = GameObject.FindObjectsOfType(typeof(T));
		return objs.Length;
	}

	#region initialization

	void Start() {
		EnsureOneInstance<ScriptDebugger>();
	}

	#endregion


	#region frame

	void Update() {
		if(Input.GetKeyDown(KeyCode.Pause)) {
			// Writes the same static flag that the OnGUI toggle reads, so the key and the checkbox
			// always show the same state.
			CoroutineUtility.Coroutine.BreakAll = !CoroutineUtility.Coroutine.BreakAll;	
		}

	}

	#endregion


	#region gui

	void OnGUI() {

		CoroutineUtility.Coroutine.BreakAll = GUILayout.Toggle(CoroutineUtility.Coroutine.BreakAll, "Break all");

	}


	#endregion

}

namespace CoroutineUtility
{
    #region classes

    /// <summary>
    /// A marker that is never iterated; HandleBreakableCoroutine only recognizes it by its type.
    /// MoveNext reports no items, and both Current and Reset throw.
    /// </summary>
    public class BreakCoroutine : IEnumerator {

		public BreakCoroutine() {
		}

		public object Current {
			get {
				throw new InvalidOperationException();
			}
		}

		public bool MoveNext() {
			return false;
		}

		public void Reset() {

			throw new InvalidOperationException();
		}
	}


	#endregion

	#region static API

	public class Coroutine {

		#region static

		static private bool breakAll = false;

		static public bool BreakAll {
			get {
				return breakAll;
			}
			set {
				breakAll = value;
			}
		}

		#endregion

		#region static API

		/// <summary>
		/// When false, StartBreakableCoroutine starts the coroutine directly and the markers are
		/// not intercepted.
		/// </summary>
		static private readonly bool useBreakableCoroutines = true;
		
		static public UnityEngine.Coroutine StartBreakableCoroutine(MonoBehaviour owningObject, IEnumerator coroutine) {
			if(useBreakableCoroutines) {
				return owningObject.StartCoroutine(HandleBreakableCoroutine(owningObject, coroutine));

			} else {
				return owningObject.StartCoroutine(coroutine);
			}
			
		}

		/// <summary>
		/// Drives the inner enumerator by hand. Ordinary yielded values, such as null or
		/// WaitForSeconds, pass through to Unity unchanged. A BreakCoroutine marker is swapped for
		/// a nested coroutine that this one waits on. Finishes when the inner enumerator's MoveNext
		/// returns false.
		/// </summary>
		static private IEnumerator HandleBreakableCoroutine(MonoBehaviour owningObject, IEnumerator coroutine) {

			Debug.Log("Main loop start");
			
			while(coroutine.MoveNext()) {
				
				var breakCoroutine = coroutine.Current as BreakCoroutine;

				if(breakCoroutine == null) {
					yield return coroutine.Current;

				} else {
					yield return owningObject.StartCoroutine(BreakCoroutine(breakCoroutine));
				}

			}

		}

		/// <summary>
		/// Each check either ends the wait, when BreakAll is false, or waits one frame via yield
		/// return 0; with BreakAll already false it finishes on the first check.
		/// </summary>
		static private IEnumerator BreakCoroutine(BreakCoroutine status) {
			
			while(true) {
				if(!BreakAll) break;
				yield return 0;
			}

			yield break;
		}

		#endregion

	}
	

	#endregion

}
/// <summary>
/// Every member checks Application.isEditor first, so in a built player the calls do nothing, and
/// the format overloads run string.Format only when that check passes.
/// </summary>
static public class EDebug
{
    public static void Log(string message)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.Log(message);
    }

    public static void Log(string format, params object[] args)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.Log(string.Format(format, args));
    }

    public static void Log(UnityEngine.Object context, string message)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.Log(message, context);
    }

    public static void Log(UnityEngine.Object context, string format, params object[] args)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.Log(string.Format(format, args), context);
    }

    public static void LogWarning(string message)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.LogWarning(message);
    }

    public static void LogWarning(string format, params object[] args)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.LogWarning(string.Format(format, args));
    }

    public static void LogWarning(UnityEngine.Object context, string message)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.LogWarning(message, context);
    }

    public static void LogWarning(UnityEngine.Object context, string format, params object[] args)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.LogWarning(string.Format(format, args), context);
    }

    public static void LogError(string message)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.LogError(message);
    }

    public static void LogError(string format, params object[] args)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.LogError(string.Format(format, args));
    }

    public static void LogError(UnityEngine.Object context, string message)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.LogError(message, context);
    }

    public static void LogError(UnityEngine.Object context, string format, params object[] args)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.LogError(string.Format(format, args), context);
    }

    public static void DrawRay(UnityEngine.Vector3 start, UnityEngine.Vector3 dir)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.DrawRay(start, dir);
    }

    public static void DrawRay(UnityEngine.Vector3 start, UnityEngine.Vector3 dir, UnityEngine.Color color)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.DrawRay(start, dir, color);
    }

    public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.DrawLine(start, end);
    }

    public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color)
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.DrawLine(start, end, color);
    }

    public static void Break()
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.Break();
    }

    public static void DebugBreak()
    {
        if (UnityEngine.Application.isEditor)
            UnityEngine.Debug.DebugBreak();
    }
}

static public class FileLogger {
	static string allText;

	/// <summary>
	/// Keeps the whole log in memory and rewrites TestLog.txt, a path relative to the working
	/// directory, with all of it on each call. The file therefore holds every line logged since the
	/// class was first used, and each write grows with the log's length.
	/// </summary>
	static public void Log(string text) {
		allText += text + "\n";
		File.WriteAllText("TestLog.txt", allText);
	}
}

public class Spline : MonoBehaviour
{
    private SplineBackend spline;
    /// <summary>
    /// Every entry must be assigned, because Init reads the position of each one.
    /// </summary>
    public Transform[] Positions = new Transform[3];
    public int Subdivisions = 3;
    private LineRenderer lines;

    void Awake()
    {
        lines = (LineRenderer) this.gameObject.GetComponent(typeof(LineRenderer));
    }

    void Update()
    {
        Init();
    }

    /// <summary>
    /// Rebuilt from scratch on every Update from the current transform positions, so moving any
    /// point reshapes the line in the same frame.
    /// </summary>
    void Init()
    {
        spline = new SplineBackend();

        foreach (Transform point in Positions)
        {
            spline.AddPoint(point.position);
        }

        spline.CalculateTangents();

        // Each of the PointCount - 1 segments gets Subdivisions + 1 samples, with t running from 0
        // to 1 inclusive: 3 points with Subdivisions 3 give 2 * 4 = 8 vertices.
        lines.SetVertexCount((spline.PointCount - 1) * (Subdivisions + 1));

        for (int segment = 0; segment < spline.PointCount - 1; ++segment)
        {
            for (int subpoint = 0; subpoint <= Subdivisions; ++subpoint)
            {
                Vector3 inter = spline.Interpolate(segment, (float)subpoint / (float)Subdivisions);
                // Segment 1, subpoint 2, with Subdivisions 3 lands at 1 * 4 + 2 = 6. The last
                // sample of one segment and the first of the next are both written.
                lines.SetPosition(segment * (Subdivisions + 1) + subpoint, inter);
            }
        }
    }
}
