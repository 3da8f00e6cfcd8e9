// Stand-in for the PSM host's GameEngine2D scheduler and actions.
using System;
using System.Collections.Generic;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public delegate void DSchedulerFunc(float dt);

	// Runs each scheduled function once a frame while its node is running, lower priority first.
	// A node and function are one entry: scheduling them again changes nothing.
	public class Scheduler
	{
		public static readonly Scheduler Instance = new Scheduler();

		class Entry
		{
			public Node Target;
			public DSchedulerFunc Func;
			public float Interval, Elapsed;
			public bool Paused, Removed;
			public int Priority;
		}

		readonly List<Entry> _entries = new List<Entry>();

		public void Schedule(Node target, DSchedulerFunc func, float interval = 0.0f, bool paused = false, int priority = 0)
		{
			if (Find(target, func) != null)
				return;
			var entry = new Entry { Target = target, Func = func, Interval = interval, Paused = paused, Priority = priority };
			int at = _entries.FindLastIndex(e => e.Priority <= priority) + 1;
			_entries.Insert(at, entry);
			target.ScheduledCount++;
		}

		public void Unschedule(Node target, DSchedulerFunc func)
		{
			Remove(Find(target, func));
		}

		internal void UnscheduleAll(Node target)
		{
			foreach (Entry e in _entries.ToArray())
				if (e.Target == target)
					Remove(e);
		}

		Entry Find(Node target, DSchedulerFunc func)
		{
			return _entries.Find(e => e.Target == target && e.Func.Equals(func));
		}

		void Remove(Entry entry)
		{
			if (entry == null)
				return;
			entry.Removed = true;
			_entries.Remove(entry);
			entry.Target.ScheduledCount--;
		}

		internal void Update(float dt)
		{
			foreach (Entry e in _entries.ToArray())
			{
				if (e.Removed || e.Paused || !e.Target.IsRunning)
					continue;
				e.Elapsed += dt;
				if (e.Elapsed + 1e-6f < e.Interval)
					continue;
				e.Func(e.Elapsed);
				e.Elapsed = 0;
			}
		}
	}

	public abstract class ActionBase
	{
		public Node Target { get; internal set; }
		public bool IsRunning { get; private set; }

		public virtual void Run()
		{
			IsRunning = true;
		}

		public virtual void Stop()
		{
			IsRunning = false;
		}

		public virtual void Update(float dt)
		{
		}
	}

	public class DelayTime : ActionBase
	{
		float _elapsed;

		public float Duration { get; set; }

		public override void Run()
		{
			base.Run();
			_elapsed = 0;
		}

		public override void Update(float dt)
		{
			_elapsed += dt;
			if (_elapsed + 1e-6f >= Duration)
				Stop();
		}
	}

	public class CallFunc : ActionBase
	{
		readonly Action _func;

		public CallFunc(Action func)
		{
			_func = func;
		}

		public override void Update(float dt)
		{
			Stop();
			_func();
		}
	}

	// Runs its actions one after another; an action that ends lets the next start in the same frame.
	public class Sequence : ActionBase
	{
		readonly List<ActionBase> _actions = new List<ActionBase>();
		int _index;

		public void Add(ActionBase action)
		{
			_actions.Add(action);
		}

		public override void Run()
		{
			base.Run();
			_index = 0;
			if (_actions.Count > 0)
				Start(_actions[0]);
		}

		void Start(ActionBase action)
		{
			action.Target = Target;
			action.Run();
		}

		public override void Update(float dt)
		{
			while (IsRunning && _index < _actions.Count)
			{
				ActionBase action = _actions[_index];
				action.Update(dt);
				if (action.IsRunning)
					return;
				dt = 0;
				if (++_index < _actions.Count)
					Start(_actions[_index]);
			}
			Stop();
		}
	}

	// Updates each running action once a frame while its node is running.
	internal class ActionManager
	{
		public static readonly ActionManager Instance = new ActionManager();

		readonly List<ActionBase> _actions = new List<ActionBase>();

		public void Add(Node target, ActionBase action)
		{
			if (action.Target != null && action.Target != target)
				action.Target.ActionCount -= _actions.Remove(action) ? 1 : 0;
			if (!_actions.Contains(action))
			{
				_actions.Add(action);
				target.ActionCount++;
			}
			action.Target = target;
			action.Run();
		}

		public void StopAll(Node target)
		{
			foreach (ActionBase action in _actions.ToArray())
				if (action.Target == target)
					action.Stop();
			Sweep();
		}

		void Sweep()
		{
			foreach (ActionBase action in _actions.ToArray())
			{
				if (!action.IsRunning)
				{
					_actions.Remove(action);
					action.Target.ActionCount--;
				}
			}
		}

		public void Update(float dt)
		{
			Sweep();
			foreach (ActionBase action in _actions.ToArray())
				if (action.IsRunning && action.Target.IsRunning)
					action.Update(dt);
			Sweep();
		}
	}
}
