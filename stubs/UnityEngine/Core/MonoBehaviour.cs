// Stand-in for the Unity engine (UnityEngine): MonoBehaviour and the coroutine yields, plain and working; see README.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of the game's scripts: the engine calls its messages by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        [System.NonSerialized]
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>Base of what a coroutine can wait on.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; a coroutine that yields it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingOn;
        internal int resumeFrame;
        internal int resumeFixedStep;
        internal float resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>What the engine waits on besides its own yields (AsyncOperation, WWW).</summary>
    internal interface IEngineWait
    {
        bool IsDone { get; }
    }

    /// <summary>An asynchronous level load.</summary>
    public sealed class AsyncOperation : YieldInstruction, IEngineWait
    {
        internal bool finished;

        public bool isDone
        {
            get { return finished; }
        }

        bool IEngineWait.IsDone
        {
            get { return finished; }
        }
    }
}
