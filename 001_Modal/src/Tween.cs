/*
 * Runs position, scale, rotation and material color animations, which advance only when Update is
 * called. Each XxxTo call builds a tween from the target's current value and a list of Property
 * segments. The tween is stored under a fixed key, so a new call replaces the running tween of
 * that kind. Update advances each unfinished tween by deltaTime. A tween eases from the previous
 * segment's end to the current segment's end, and on each remaining loop it restarts from the
 * value it captured at creation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 各種トゥイーンをまとめて管理するクラス
/// </summary>
public class Tween
{
	// ループカウント無し
	public const int InfinityLoop = -1;

	/// <summary>
	/// One segment of a tween: the value to reach, the time to reach it in the same units as
	/// Update's deltaTime, and the curve, which is Linear unless one is given.
	/// </summary>
	public class Property<TValue>
		where TValue : struct
	{
		public Property(TValue end, float duration)
		{
			this.end = end;
			this.duration = duration;
			this.easeType = Easing.Type.Linear;
		}

		public Property(TValue end, float duration, Easing.Type easeType)
		{
			this.end = end;
			this.duration = duration;
			this.easeType = easeType;
		}

		public TValue end { get; private set; }
		public float duration { get; private set; }
		// イージング
		public Easing.Type easeType { get; private set; }
	}

	#region public 外部用メソッド
	// 初期化
	public Tween(){}

	// 座標トゥイーン
	public void MoveTo(Transform transform, Property<Vector3> property)
	{
		// The shorter overloads set loopCount to 1 and wrap a single segment in a list, and all of
		// them end in the four-argument form.
		MoveTo(transform, 1, property);
	}

	public void MoveTo(Transform transform, int loopCount, Property<Vector3> property)
	{
		MoveTo(transform, loopCount, new List<Property<Vector3>>(){property});
	}

	public void MoveTo(Transform transform, List<Property<Vector3>> properties)
	{
		MoveTo(transform, 1, properties);
	}

	public void MoveTo(Transform transform, int loopCount, List<Property<Vector3>> properties)
	{
		// A new move tween replaces the existing one under the same key, even if it is unfinished
		// or on another transform; the replaced target keeps the value it last reached.
		tweens["move"] = new MoveTween(transform, loopCount, properties);
	}

	// スケールトゥイーン
	public void ScaleTo(Transform transform, Property<Vector3> property)
	{
		ScaleTo(transform, 1, property);
	}

	public void ScaleTo(Transform transform, int loopCount, Property<Vector3> property)
	{
		ScaleTo(transform, loopCount, new List<Property<Vector3>>(){property});
	}
	
	public void ScaleTo(Transform transform, List<Property<Vector3>> properties)
	{
		ScaleTo(transform, 1, properties);
	}

	public void ScaleTo(Transform transform, int loopCount, List<Property<Vector3>> properties)
	{
		tweens["scale"] = new ScaleTween(transform, loopCount, properties);
	}

	// 回転トゥイーン
	public void RotateTo(Transform transform, Property<Quaternion> property)
	{
		RotateTo(transform, 1, property);
	}

	public void RotateTo(Transform transform, int loopCount, Property<Quaternion> property)
	{
		RotateTo(transform, loopCount, new List<Property<Quaternion>>(){property});
	}

	public void RotateTo(Transform transform, List<Property<Quaternion>> properties)
	{
		RotateTo(transform, 1, properties);
	}

	public void RotateTo(Transform transform, int loopCount, List<Property<Quaternion>> properties)
	{
		tweens["rotate"] = new RotateTween(transform, loopCount, properties);
	}

	// 色トゥイーン
	public void ColorTo(Renderer renderer, Property<Color> property)
	{
		ColorTo(renderer, 1, property);
	}

	public void ColorTo(Renderer renderer, int loopCount, Property<Color> property)
	{
		ColorTo(renderer, loopCount, new List<Property<Color>>(){property});
	}

	public void ColorTo(Renderer renderer, List<Property<Color>> properties)
	{
		ColorTo(renderer, 1, properties);
	}

	public void ColorTo(Renderer renderer, int loopCount, List<Property<Color>> properties)
	{
		tweens["color"] = new ColorTween(renderer, loopCount, properties);
	}

	// 各種トゥイーンの更新
	public void Update(float deltaTime)
	{
		// Finished tweens stay in the dictionary and are skipped until the next call of the same
		// kind replaces them.
		foreach (var tween in tweens)
		{
			if (tween.Value.finished)
			{
				continue;
			}

			tween.Value.Update(deltaTime);
		}
	}
	#endregion

	#region private 処理

	/// <summary>
	/// Each of these is true when no tween of that kind exists or when it has finished; isFinished
	/// does not look at the color tween.
	/// </summary>
	public bool isMoveFinished { get { return !tweens.IsMatch("move", _ => !_.finished); } }
	public bool isScaleFinished { get { return !tweens.IsMatch("scale", _ => !_.finished); } }
	public bool isRotateFinished { get { return !tweens.IsMatch("rotate", _ => !_.finished); } }
	public bool isFinished { get { return isMoveFinished && isScaleFinished && isRotateFinished; } }

	// トゥイーンの基底
	class ITweenBase
	{
		/// <summary>
		/// The base IsFinished returns true, so a plain ITweenBase counts as finished and
		/// Tween.Update never calls it.
		/// </summary>
		public bool finished { get { return IsFinished(); } }

		// 更新
		public virtual void Update(float deltaTime) {}

		// 終了
		protected virtual bool IsFinished() { return true; }
	}

	// テンプレートトゥイーンクラス
	class TweenBase<TReference, TValue>
		: ITweenBase
		where TReference : class
		where TValue : struct
	{
		/// <summary>
		/// start and origin are set by the subclass constructors, because only they know which
		/// property of the target to read.
		/// </summary>
		public TweenBase(TReference reference, int loopCount, List<Property<TValue>> properties)
		{
			this.reference = reference;
			this.properties = properties;
			this.loopCount = loopCount;
			this.elapsed = 0;
			this.currentIndex = 0;
		}

		// トゥイーン対象
		public TReference reference { get; protected set; }
		// トゥイーンのプロパティ
		public List<Property<TValue>> properties { get; protected set; }
		// トゥイーンがループする回数。-1で無限ループ
		public int loopCount { get; protected set; }

		// トゥイーン開始地点
		protected TValue start { get; set; }
		// 生成時の開始地点。ループのたびにここから始める
		protected TValue origin { get; set; }
		// 経過時間
		protected float elapsed { get; set; }
		// どのプロパティを使用しているか
		protected int currentIndex { get; set; }

		// 開始地点を決定する
		public override void Update(float deltaTime)
		{
			// This check also keeps properties[currentIndex] from being read past the end of the
			// list once the tween has finished.
			if (finished)
			{
				return;
			}

			elapsed += deltaTime;

			var property = properties[currentIndex];

			// The comparison is strict, so an elapsed time equal to the duration stays in this
			// segment at full weight. A large deltaTime can cross several segments: with durations
			// 1 and 2, elapsed 0.8 and deltaTime 0.5, elapsed becomes 1.3, start becomes the first
			// end, elapsed drops to 0.3, and the second segment is applied at 0.3 / 2.
			while (property.duration < elapsed)
			{
				start = property.end;
				elapsed -= property.duration;
				currentIndex++;

				if (finished)
				{
					// With loopCount 2 the list plays twice before the count reaches 0. A count of
					// 0 stops after the first pass, like 1. InfinityLoop (-1) is never
					// decremented, so it never reaches 0.
					if (loopCount > 0)
					{
						loopCount--;
					}

					// The last segment is applied at its end (an endless elapsed time gives the end even
					// for a zero duration), then currentIndex stays past the end of the list.
					if (loopCount == 0)
					{
						currentIndex--;
						elapsed = float.PositiveInfinity;
						Apply();
						currentIndex++;
						return;
					}

					// On a repeat, the first segment starts again from the value captured at
					// construction.
					start = origin;
					currentIndex = 0;
				}

				property = properties[currentIndex];
			}

			Apply();
		}
		
		protected override bool IsFinished()
		{
			// The tween is finished once currentIndex passes the last segment; an empty list
			// counts as finished from the start.
			return properties.Count <= currentIndex;
		}

		protected virtual void Apply(){}
	}

	// 移動のトゥイーンクラス
	class MoveTween : TweenBase<Transform, Vector3>
	{
		public MoveTween(Transform transform, List<Property<Vector3>> properties)
			: base(transform, 1, properties)
		{
			// The start value is read at construction, so changes made to the target before the
			// first Update are overwritten from this value.
			origin = start = transform.localPosition;
		}

		public MoveTween(Transform transform, int loopCount, List<Property<Vector3>> properties)
			: base(transform, loopCount, properties)
		{
			origin = start = transform.localPosition;
		}

		protected override void Apply()
		{
			var property = properties[currentIndex];

			// The weight is elapsed / duration. For example, a start of (0,0,0), an end of
			// (2,0,0), Linear, and 0.5 elapsed of 1 give (1,0,0); ratios of 1 or more give the
			// end.
			reference.localPosition = Easing.Apply(start, property.end, elapsed / property.duration, property.easeType);
		}
	}

	// スケールのトゥイーンクラス
	class ScaleTween : TweenBase<Transform, Vector3>
	{
		public ScaleTween(Transform transform, List<Property<Vector3>> properties)
			: base(transform, 1, properties)
		{
			origin = start = transform.localScale;
		}

		public ScaleTween(Transform transform, int loopCount, List<Property<Vector3>> properties)
			: base(transform, loopCount, properties)
		{
			origin = start = transform.localScale;
		}

		protected override void Apply()
		{
			var property = properties[currentIndex];

			reference.localScale = Easing.Apply(start, property.end, elapsed / property.duration, property.easeType);
		}
	}

	// 回転のトゥイーンクラス
	class RotateTween : TweenBase<Transform, Quaternion>
	{
		public RotateTween(Transform transform, List<Property<Quaternion>> properties)
			: base(transform, 1, properties)
		{
			origin = start = transform.localRotation;
		}

		public RotateTween(Transform transform, int loopCount, List<Property<Quaternion>> properties)
			: base(transform, loopCount, properties)
		{
			origin = start = transform.localRotation;
		}

		protected override void Apply()
		{
			var property = properties[currentIndex];

			reference.localRotation = Easing.Apply(start, property.end, elapsed / property.duration, property.easeType);
		}
	}

	// 色のトゥイーンクラス
	class ColorTween : TweenBase<Renderer, Color>
	{
		public ColorTween(Renderer renderer, List<Property<Color>> properties)
			: base(renderer, 1, properties)
		{
			origin = start = renderer.material.color;
		}

		public ColorTween(Renderer renderer, int loopCount, List<Property<Color>> properties)
			: base(renderer, loopCount, properties)
		{
			origin = start = renderer.material.color;
		}

		protected override void Apply()
		{
			var property = properties[currentIndex];

			reference.material.color = Easing.Apply(start, property.end, elapsed / property.duration, property.easeType);
		}
	}

	/// <summary>
	/// Holds at most one tween per key: move, scale, rotate and color.
	/// </summary>
	Dictionary<string, ITweenBase> tweens = new Dictionary<string, ITweenBase>();
	#endregion
}
