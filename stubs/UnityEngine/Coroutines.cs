// Stand-in for UnityEngine's coroutine and yield types (engine not rebuilt): plain data that the frame loop in Engine.cs reads.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object waitingFor;
		internal int yieldFrame;
		internal double resumeTime;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		bool doneFlag;
		float progressValue;

		public virtual bool isDone
		{
			get { return doneFlag; }
			protected set
			{
				doneFlag = value;
				if (value)
				{
					progressValue = 1f;
				}
			}
		}

		public virtual float progress
		{
			get { return progressValue; }
			protected set { progressValue = value; }
		}

		internal void Finish()
		{
			isDone = true;
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}
}
