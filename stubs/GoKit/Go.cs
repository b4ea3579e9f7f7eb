// Stand-in for the GoKit tween library (a small working replacement, not GoKit): tweens that move a
// target's scale, local position, local rotation or a colour property each frame. One plain curve
// (linear) serves every ease type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum GoEaseType { Linear, EaseInQuad, EaseOutBack, EaseOutElastic, ElasticInOut, ElasticOut, StrongIn }
public enum GoLoopType { RestartFromBeginning, PingPong }
public enum GoUpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }

public class GoTweenConfig {
	internal class Property {
		public string name;
		public object end;
		public bool relative;
	}
	internal readonly List<Property> properties = new List<Property>();
	public float delay;
	public int iterations = 1;
	public GoLoopType loopType;
	public GoEaseType easeType;
	public GoUpdateType updateType;
	internal Action<AbstractGoTween> onCompleteHandler;

	GoTweenConfig add(string name, object end, bool isRelative) {
		properties.Add(new Property { name = name, end = end, relative = isRelative });
		return this;
	}
	public GoTweenConfig scale(Vector3 end, bool isRelative = false) { return add("localScale", end, isRelative); }
	public GoTweenConfig localPosition(Vector3 end, bool isRelative = false) { return add("localPosition", end, isRelative); }
	public GoTweenConfig localRotation(Vector3 endEulers, bool isRelative = false) { return add("localEulerAngles", endEulers, isRelative); }
	public GoTweenConfig colorProp(string propertyName, Color end, bool isRelative = false) { return add(propertyName, end, isRelative); }
	public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
	public GoTweenConfig setUpdateType(GoUpdateType updateType) { this.updateType = updateType; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> handler) { onCompleteHandler = handler; return this; }
}

public abstract class AbstractGoTween {
	public bool autoRemoveOnComplete = true;
	public float duration;
	public int iterations = 1;
	public GoLoopType loopType;
	protected float position;
	float delayLeft, delay;
	bool backwards, paused;
	Action<AbstractGoTween> onCompleteHandler;

	protected void setUp(float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete) {
		this.duration = duration;
		iterations = config.iterations;
		loopType = config.loopType;
		delay = delayLeft = config.delay;
		onCompleteHandler = onComplete ?? config.onCompleteHandler;
	}

	float totalDuration { get { return iterations < 0 ? float.MaxValue : duration * iterations; } }
	public bool isComplete { get { return backwards ? position <= 0 : position >= totalDuration; } }

	public AbstractGoTween setOnCompleteHandler(Action<AbstractGoTween> onComplete) { onCompleteHandler = onComplete; return this; }

	/// <summary>Jumps to the end.</summary>
	public void complete() {
		if (iterations < 0) return;
		backwards = false;
		position = totalDuration;
		apply();
	}

	/// <summary>Back to the start, paused.</summary>
	public void rewind(bool skipDelay = true) {
		position = 0;
		delayLeft = skipDelay ? 0 : delay;
		paused = true;
		apply();
	}

	public void playForward() { backwards = false; paused = false; }
	public void playBackwards() { backwards = true; paused = false; }

	/// <summary>Advances the tween; true once it is done and should go.</summary>
	internal bool update(float deltaTime) {
		if (paused || isComplete) return autoRemoveOnComplete && isComplete && !paused;
		if (!backwards && delayLeft > 0) {
			delayLeft -= deltaTime;
			if (delayLeft > 0) return false;
			deltaTime = -delayLeft;
		}
		position = Mathf.Clamp(position + (backwards ? -deltaTime : deltaTime), 0, totalDuration);
		apply();
		if (!isComplete) return false;
		if (!backwards) onCompleteHandler?.Invoke(this);
		return autoRemoveOnComplete;
	}

	void apply() {
		if (duration <= 0) { setProgress(1); return; }
		float p = Mathf.Min(position, totalDuration);
		int iteration = (int) Mathf.Floor(p / duration);
		float t = p - iteration * duration;
		if (iterations > 0 && iteration >= iterations) { iteration = iterations - 1; t = duration; }
		if (loopType == GoLoopType.PingPong && iteration % 2 == 1) t = duration - t;
		setProgress(t / duration);
	}

	protected abstract void setProgress(float progress);
	internal abstract bool hasTarget(object target);
}

public class GoTween : AbstractGoTween {
	public object target;
	readonly List<(Action<object> set, object start, object end)> properties = new List<(Action<object>, object, object)>();

	public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null) {
		this.target = target;
		setUp(duration, config, onComplete);
		foreach (GoTweenConfig.Property p in config.properties) {
			PropertyInfo property = target.GetType().GetProperty(p.name);
			FieldInfo field = target.GetType().GetField(p.name);
			object start = property != null ? property.GetValue(target) : field.GetValue(target);
			Action<object> set = v => { if (property != null) property.SetValue(target, v); else field.SetValue(target, v); };
			properties.Add((set, start, p.relative && start is Vector3 s ? s + (Vector3) p.end : p.end));
		}
	}

	protected override void setProgress(float progress) {
		if (target is UnityEngine.Object o && !o) return;
		foreach ((Action<object> set, object start, object end) in properties) {
			set(start is Color c ? Color.Lerp(c, (Color) end, progress) : (object) Vector3.Lerp((Vector3) start, (Vector3) end, progress));
		}
	}

	internal override bool hasTarget(object t) { return ReferenceEquals(target, t); }
}

/// <summary>Runs the tweens each frame, from a GameObject of its own made on first use.</summary>
public class Go : MonoBehaviour {
	static Go instance;
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	static Go() { Host.OnClear += () => tweens.Clear(); }

	public static GoTween to(object target, float duration, GoTweenConfig config) {
		GoTween tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	public static void addTween(AbstractGoTween tween) {
		if (!instance) {
			instance = new GameObject("GoKit").AddComponent<Go>();
			DontDestroyOnLoad(instance.gameObject);
		}
		if (!tweens.Contains(tween)) tweens.Add(tween);
	}

	public static bool removeTween(AbstractGoTween tween) { return tweens.Remove(tween); }

	public static void killAllTweensWithTarget(object target) { tweens.RemoveAll(t => t.hasTarget(target)); }

	void Update() {
		foreach (AbstractGoTween tween in tweens.ToList()) {
			if (tweens.Contains(tween) && tween.update(Time.deltaTime)) tweens.Remove(tween);
		}
	}
}
