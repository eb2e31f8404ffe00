using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests : LevelTest
{
	static Bullet[] bullets()
	{
		return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Bullet>()).Where(b => b != null).ToArray();
	}

	[Fact]
	public void arrowKeysMoveTheCamera()
	{
		playLevel(2);
		Transform cam = Camera.main.transform;
		act("key LeftArrow");
		// 10 units a second for the one frame the key is down.
		Assert.Equal(-1f / 6f, cam.position.x, 3);
		Assert.Equal(1f / 6f, cam.position.z, 3);
		act("key UpArrow", "key UpArrow");
		Assert.Equal(5f + 2f / 6f, cam.position.y, 3);
		noErrors();
	}

	[Fact]
	public void checkPointShowsOnlyTheSelectedGun()
	{
		PreferenceManager.setIsGunUnLocked(2, true);
		PreferenceManager.setSelectedGun(2);
		playLevel(2);
		Assert.True(shown("CheckPoint/Gun2"));
		Assert.False(shown("CheckPoint/Gun1"));
		noErrors();
	}

	[Fact]
	public void crocodilePlaysTheClipOfEachState()
	{
		// Nothing in the game drives the crocodile yet (CrocodileMovement is empty): the test plays it.
		playLevel(2);
		CrocodileAnimator croc = find<CrocodileAnimator>();
		croc.PlayAnimation(CrocodileAnimator.AnimationState.SWIM, true);
		Assert.Equal(WrapMode.Loop, croc.GetComponent<Animation>().GetClip("Swim").wrapMode);
		croc.PlayAnimation(CrocodileAnimator.AnimationState.DIE, false);
		Assert.Equal(CrocodileAnimator.AnimationState.DIE, croc.CurrentAnimationState);
		Assert.Equal(WrapMode.Once, croc.GetComponent<Animation>().GetClip("Die").wrapMode);
		Assert.Equal("Die", croc.GetComponent<Animation>().clip.name);
		noErrors();
	}

	[Fact]
	public void turretTurnsToThePointerAndFiresWhileItsMarkerKeepsStill()
	{
		playLevel(2);
		// The turret aims at the pointer on the floor at its own height, below the camera; a drag moves the
		// pointer from the middle of the screen.
		act("drag 100 -6", "wait 1");
		Transform turret = GameObject.Find("Turret").transform;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f + 100f, Screen.height / 2f - 6f, 0f));
		float distance;
		Assert.True(new Plane(Vector3.up, turret.position).Raycast(ray, out distance));
		Assert.True(Vector3.Angle(turret.forward, ray.GetPoint(distance) - turret.position) < 0.5f);
		Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, GameObject.Find("Marker").transform.rotation), 2);
		act("mouse down", "mouse up");
		Bullet shot = bullets().Single(b => Quaternion.Angle(b.transform.rotation, turret.rotation) < 0.5f);
		act("wait 1");
		Assert.False(shot.gameObject.activeSelf);
		Assert.True(shown("BulletExplosion(Clone)"));
		noErrors();
	}

	[Fact]
	public void smoothLookTurnsWithTheMouseAndFiresWhileHeld()
	{
		playLevel(2);
		Transform look = GameObject.Find("SmoothLook").transform;
		// A drag of 6 is 6 * sensitivity 2 * smoothing 3, smoothed over the next frames.
		act("drag 6 0", "wait 1");
		Assert.Equal(36f, look.eulerAngles.y, 1);
		act("mouse down", "wait 0.9");
		// Two shots along the smooth look; the turret fires once on the press too.
		Assert.Equal(2, bullets().Count(b => Mathf.Abs(b.transform.eulerAngles.y - 36f) < 0.1f));
		act("mouse up", "wait 1.2");
		Assert.Empty(bullets());
		// Pitch stops at the 90 degree limit (half of clampInDegrees.y) on the frame a long drag passes
		// it: the view does not tip over backwards.
		act("drag 0 40", "wait 0.02");
		Assert.True(look.forward.z > -0.01f);
		noErrors();
	}

	[Fact]
	public void tapjoyConnectsOnAndroid()
	{
		Application.platform = RuntimePlatform.Android;
		act("wait 0.5");
		Assert.True(logged("Tapjoy: connect YOUR_TAPJOY_APP_ID enable_logging=True"));
		Assert.True(logged("C#: HandleTapjoyConnectSuccess"));
		noErrors();
	}

	[Fact]
	public void healthBarShowsOverASharkFromItsFirstHit()
	{
		playLevel(2);
		BlackSharkScript shark = find<BlackSharkScript>();
		Assert.True(waitFor(() => Constants.Bullet_Fired == 1, 1));
		// One shot of 6 off the level's 30 health: 4/5 of the 28 pixel bar, 14 left of the shark and 40 over it.
		GUI.Drawn bar = GUI.drawn.Single(d => d.image.name == "HealthBar");
		Vector3 at = Camera.main.WorldToScreenPoint(shark.transform.position);
		Assert.Equal(28f * 4f / 5f, bar.position.width, 3);
		Assert.Equal(at.x - 14f, bar.position.x, 0);
		Assert.Equal(Screen.height - at.y - 40f + 2f, bar.position.y, 0);
		Assert.True(waitFor(() => !shark.sharkAlive(), 2));
		act("wait 0.1");
		Assert.DoesNotContain(GUI.drawn, d => d.image.name == "HealthBar");
		noErrors();
	}
}
