/*
 * Builds dressing and timer scripts onto the loaded Gameplay and Options scenes with the example's
 * scene helpers, lets the host run frames, and checks transforms, renderers, lights, sounds,
 * forces and destroys against fixed expectations. Objects added after Load get their Start in the
 * next Step's start pass, so the first Frames call is where their scripts begin.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The scene dressing scripts on objects made with the example's scene helpers.</summary>
public class DressingTests : GameTest
{
	[Fact]
	public void DressingFollowsTheScreenTheCameraAndItsAnchors()
	{
		Load("Gameplay");
		AlignToScreen align = Scenes.Add<AlignToScreen>("Align");
		align.x = align.y = align.left = align.top = true;
		align.offset = new Vector2(1, 1);
		ScaleWithWidth wide = Scenes.Add<ScaleWithWidth>("Wide");
		Billboard sign = Scenes.Add<Billboard>("Sign", null, 0, 5);
		Flashlight light = Scenes.Add<Flashlight>("Flashlight");
		light.positionAnchor = Scenes.Make("Hand", null, 2, 1).transform;
		light.aimAnchor = Scenes.Make("Aim", null, 2, 1, 5).transform;
		LockLocation locked = Scenes.Add<LockLocation>("Locked", null, 1, 1);
		locked.y = true;
		Waterfall water = Scenes.Add<Waterfall>("Water");
		water.gameObject.AddComponent<Renderer>().material = new Material();
		Renderer hidden = Scenes.Add<Renderer>("Hidden");
		hidden.gameObject.AddComponent<Hide>();
		Light flicker = Scenes.Add<Light>("Flicker");
		flicker.gameObject.AddComponent<LightFlicker>();
		// LockLocation is started at (1,1) by one frame, then moved to (3,3); with y locked, the
		// final check expects x to follow and y to stay at 1.
		locked.transform.position = new Vector3(1, 1, 0);
		Frames(1);
		locked.transform.position = new Vector3(3, 3, 0);
		Frames(9);

		// The x term scales 8 by the 16:9 ratio of the 1280×720 screen that Reset sets. The sign
		// is expected to pitch down at an angle whose tangent is 0.5, which eulerAngles reports in
		// the 0–360 range.
		Assert.Equal(new Vector3(1 - 8 * 16 / 9f, 9, 0), align.transform.position);
		Assert.Equal(Vector3.one * 4 / 3f, wide.transform.localScale);
		Assert.Equal(360 - 26.565f, sign.transform.rotation.eulerAngles.x, 2);
		Assert.Equal(new Vector3(2.1f, 1, 0), light.transform.position);
		Assert.Equal(Vector3.forward, light.transform.forward);
		Assert.Equal(new Vector3(3, 1, 0), locked.transform.position);
		Assert.Equal(0.04f, water.renderer.material.mainTextureOffset.y, 4);
		Assert.False(hidden.enabled);
		Assert.Equal(1.4f, flicker.intensity, 4);
	}

	[Fact]
	public void TimersRemoveTheirObjectsAndSoundsForcesAndOldBulletsAct()
	{
		Load("Gameplay");
		KillTimer timer = Scenes.Add<KillTimer>("Timer");
		timer.time = 0.1f;
		Destroy later = Scenes.Add<Destroy>("Later");
		ProjectileDestroy shard = Scenes.Add<ProjectileDestroy>("Shard");
		Rigidbody shardBody = shard.gameObject.AddComponent<Rigidbody>();
		DeathParticle cloud = Scenes.Add<DeathParticle>("Cloud");
		AnimatorAudio audio = Scenes.Add<AnimatorAudio>("Audio");
		AudioClip clip = new AudioClip();
		audio.randomClips.Add(new SoundList { clips = new List<AudioClip> { clip } });
		DestructableHitTrigger crate = Scenes.Add<DestructableHitTrigger>("Crate", null, -3);
		crate.bulletForce = 10;
		Scenes.Box(crate.gameObject, 1, 1, false).gameObject.AddComponent<Rigidbody>();
		GameObject hit = Scenes.Make("Shot", null, -3);
		hit.tag = "Bullet";
		Scenes.Box(hit, 0.2f, 0.2f, false);
		Bullet bullet = Scenes.Add<Bullet>("OldBullet");
		Frames(1);
		audio.PlaySoundRandom(0);
		bullet.Shoot(Player.instance.weapon);
		Frames(9);

		// With its time set to 0.1, the timer's object is gone within these ten frames. The shard
		// and the old bullet need the 20 frames after this, and Destroy's object outlives both.
		Assert.False(timer);
		Assert.True(shardBody.velocity.y < 0);
		Assert.True(cloud.transform.position.y > 0);
		Assert.Same(clip, audio.audioSource.lastPlayed);
		Assert.Equal(AudioRolloffMode.Linear, audio.audioSource.rolloffMode);
		Assert.Equal(0.2f, crate.rigidbody.velocity.y, 4);
		Assert.Equal(9 * 0.5f * 30 * Time.deltaTime, bullet.transform.position.z, 3);
		Frames(20);
		Assert.False(shard || bullet);
		Assert.True(later);
		Frames(100);
		Assert.False(later);

		Load("Options");
		TouchButtonSound sound = Find<TouchButtonSound>();
		// Click only sends OnMouseDown. The shown object and the playing sound are checked at
		// once, and the object is expected to switch off within 26 frames.
		UnityHost.Click(sound.gameObject);
		Assert.True(sound.enable.activeSelf && sound.GetComponent<AudioSource>().isPlaying);
		Frames(26);
		Assert.False(sound.enable.activeSelf);
	}
}
