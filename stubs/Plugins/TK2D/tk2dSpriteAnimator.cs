// Stand-in for 2D Toolkit (tk2d): sprite animation with clips of blank placeholder frames, see README.
// There is no animation library: any clip name plays a clip of blank frames that takes time
// (frames / fps seconds of scaled time) and then completes, unless the animator lists it as looping.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A clip of blank frames: nothing is shown, and it lasts frameCount / fps seconds.</summary>
public class tk2dSpriteAnimationClip
{
	static readonly Dictionary<string, int> idsByName = new Dictionary<string, int>();

	static tk2dSpriteAnimationClip()
	{
		EngineHost.Resetting += () => idsByName.Clear();
	}

	public string name;
	public int frameCount;
	public float fps;
	/// <summary>A looping clip starts over when it ends and never completes.</summary>
	public bool loop;

	/// <summary>Seconds one pass of the clip takes.</summary>
	public float Duration { get { return fps > 0f && frameCount > 0 ? frameCount / fps : 0f; } }

	/// <summary>The clip's id: one table of clip names, numbered from 0 on first use.</summary>
	internal static int IdOf(string name)
	{
		int id;
		if (!idsByName.TryGetValue(name, out id))
		{
			id = idsByName.Count;
			idsByName[name] = id;
		}
		return id;
	}
}

/// <summary>The playing state of one animator: which clip, how far in, whether it is still playing.</summary>
internal sealed class tk2dBlankClipPlayer
{
	readonly Dictionary<string, tk2dSpriteAnimationClip> clips = new Dictionary<string, tk2dSpriteAnimationClip>();
	internal tk2dSpriteAnimationClip current;
	internal float time;
	internal bool playing;

	/// <summary>Starts the named clip from its first frame (again if it was already playing).</summary>
	internal void Play(string name, int frameCount, float fps, string[] loopingClips)
	{
		if (name == null) name = "";
		tk2dSpriteAnimationClip clip;
		if (!clips.TryGetValue(name, out clip))
		{
			clip = new tk2dSpriteAnimationClip();
			clip.name = name;
			clips[name] = clip;
		}
		clip.frameCount = frameCount;
		clip.fps = fps;
		clip.loop = loopingClips != null && Array.IndexOf(loopingClips, name) >= 0;
		current = clip;
		time = 0f;
		playing = true;
	}

	/// <summary>Moves the clip on by dt seconds; true when it has just reached its end.</summary>
	internal bool Advance(float dt)
	{
		if (!playing || current == null) return false;
		time += dt;
		float duration = current.Duration;
		if (current.loop)
		{
			if (duration > 0f) time %= duration;
			return false;
		}
		if (time < duration) return false;
		time = duration;
		playing = false;
		return true;
	}

	internal void Stop(bool resetFrame)
	{
		playing = false;
		if (resetFrame) time = 0f;
	}
}

/// <summary>Plays named clips on the sprite beside it and says when a clip has ended.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>The clip Play() plays when no clip has been played yet.</summary>
	public string defaultClipName = "default";
	/// <summary>Blank frames in each clip.</summary>
	public int clipFrameCount = 8;
	/// <summary>Frames per second of each clip: by default a clip lasts 8 / 15 seconds.</summary>
	public float clipFps = 15f;
	/// <summary>Names of the clips that loop (wrap mode Loop in the library): they never complete.</summary>
	public string[] loopingClips = new string[0];

	/// <summary>Called with the animator and the clip when a clip that does not loop reaches its end.</summary>
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	readonly tk2dBlankClipPlayer player = new tk2dBlankClipPlayer();

	/// <summary>Plays the named clip from its first frame, restarting it if it is the one playing.</summary>
	public void Play(string name)
	{
		player.Play(name, clipFrameCount, clipFps, loopingClips);
	}

	/// <summary>Plays the last clip played again from its first frame, or the default clip.</summary>
	public void Play()
	{
		Play(player.current != null ? player.current.name : defaultClipName);
	}

	/// <summary>Stops on the current frame; AnimationCompleted is not called.</summary>
	public void Stop()
	{
		player.Stop(false);
	}

	/// <summary>Stops and goes back to the clip's first frame; AnimationCompleted is not called.</summary>
	public void StopAndResetFrame()
	{
		player.Stop(true);
	}

	/// <summary>Whether a clip is playing (not stopped, not ended).</summary>
	public bool Playing { get { return player.playing; } }
	/// <summary>The clip playing, or the last one played; null before any.</summary>
	public tk2dSpriteAnimationClip CurrentClip { get { return player.current; } }

	void Update()
	{
		if (!player.Advance(Time.deltaTime)) return;
		if (AnimationCompleted != null) AnimationCompleted(this, player.current);
	}
}

/// <summary>2D Toolkit's older animated sprite: a sprite that plays its own clips.</summary>
public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	/// <summary>Blank frames in each clip.</summary>
	public int clipFrameCount = 8;
	/// <summary>Frames per second of each clip: by default a clip lasts 8 / 15 seconds.</summary>
	public float clipFps = 15f;
	/// <summary>Names of the clips that loop: they never complete.</summary>
	public string[] loopingClips = new string[0];

	/// <summary>Called with the sprite and the clip's id when a clip that does not loop reaches its end.</summary>
	public AnimationCompleteDelegate animationCompleteDelegate;

	readonly tk2dBlankClipPlayer player = new tk2dBlankClipPlayer();

	/// <summary>Plays the named clip from its first frame, restarting it if it is the one playing.</summary>
	public void Play(string name)
	{
		player.Play(name, clipFrameCount, clipFps, loopingClips);
	}

	public bool Playing { get { return player.playing; } }
	/// <summary>The clip playing, or the last one played; null before any.</summary>
	public tk2dSpriteAnimationClip CurrentClip { get { return player.current; } }
	/// <summary>The id of the current clip (one table of clip names); -1 before any.</summary>
	public int clipId { get { return player.current != null ? tk2dSpriteAnimationClip.IdOf(player.current.name) : -1; } }

	void Update()
	{
		if (!player.Advance(Time.deltaTime)) return;
		if (animationCompleteDelegate != null) animationCompleteDelegate(this, clipId);
	}
}
