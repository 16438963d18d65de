/*
 * Drives the scene's dragon with held buttons, mouse axes and counted frames, then checks its
 * position, state, clip, sound and fire puffs, and the current character's stamina and health. The
 * dragon starts at z 100, and the comments below imply a 0.02 s frame, so 5 frames are 0.1 s. Each
 * axis set with Input.SetAxis is set back to 0 once the frames that need it have run.
 */
using UnityEngine;
using Xunit;

public class DragonTests : SceneTest
{
	Vector3 Position { get { return scene.Dragon.transform.position; } }

	[Fact]
	public void GroundMovementMovesAndTurnsTheDragonWithItsClips()
	{
		Hold("Forward");
		Frames(26);
		// 26 frames of walking, 0.52 s, bring z from 100 to about 102, and 25 frames of running
		// then add about 7.7 more.
		Assert.InRange(Position.z, 101.9f, 102.1f);
		Assert.True(DragonAnimation.IsPlaying("walk"));
		Hold("Run");
		Frames(25);
		Assert.InRange(Position.z, 109.7f, 109.8f);
		Assert.True(DragonAnimation.IsPlaying("run"));
		Release("Run");
		Hold("Stalk");
		Frames(2);
		Assert.Equal(DragonState.Stalking, States.CurrentDragonState);
		Assert.True(DragonAnimation.IsPlaying("stalk"));
		Release("Stalk");
		Release("Forward");
		Frames(1);
		Assert.True(DragonAnimation.IsPlaying("idle"));
		float z = Position.z;
		Hold("Back");
		Frames(26);
		Assert.InRange(z - Position.z, 1.99f, 2.01f);
		Release("Back");
		Hold("Right");
		Frames(2);
		Assert.True(DragonAnimation.IsPlaying("groundStrafeRight"));
		Assert.True(Position.x > 100f);
		Release("Right");
		Frames(1);
		Input.SetAxis("Mouse X", 1f);
		Frames(10);
		Input.SetAxis("Mouse X", 0f);
		Vector3 angles = scene.Dragon.transform.rotation.eulerAngles;
		// Mouse X at 1 for 10 frames turned the dragon 10 degrees, one degree a frame, and rolled
		// it to 350, that is minus 10.
		Assert.InRange(angles.y, 9.9f, 10.1f);
		Assert.InRange(angles.z, 349.9f, 350.1f);
	}

	[Fact]
	public void FlightTakesOffClimbsGlidesAndLandsOrCrashLands()
	{
		Hold("Fly");
		Frames(1);
		Assert.Equal(DragonState.Flying, States.CurrentDragonState);
		// Mouse Y at -10 for two frames pitches the flying dragon, and Forward then drives it up
		// past y 4 within 50 frames.
		Input.SetAxis("Mouse Y", -10f);
		Frames(2);
		Input.SetAxis("Mouse Y", 0f);
		Hold("Forward");
		Frames(50);
		Assert.True(Position.y > 4f);
		Assert.True(DragonAnimation.IsPlaying("flyForward"));
		Release("Fly");
		Frames(1);
		Assert.Equal(DragonState.Glide, States.CurrentDragonState);
		// Waits at most 200 frames for touchdown; the exact 0 shows that the landing sets the
		// dragon on the ground, not just near it.
		for (int i = 0; i < 200 && States.IsInAir(); i++)
			Frames(1);
		Assert.Equal(0f, Position.y);
		Assert.True(DragonAnimation.IsPlaying("flyLand"));
		Frames(50);
		Assert.True(DragonAnimation.IsPlaying("walk"));

		Release("Forward");
		Hold("Fly");
		Frames(1);
		scene.Dragon.transform.position = new Vector3(100, 20, 100);
		// From height 20, pressing Stalk in flight makes the dragon fall instead of glide; the
		// fall ends in a crash landing and then in Stalking.
		Hold("Stalk");
		Frames(1);
		Release("Stalk");
		Assert.Equal(DragonState.Falling, States.CurrentDragonState);
		for (int i = 0; i < 200 && States.IsInAir(); i++)
			Frames(1);
		Assert.True(DragonAnimation.IsPlaying("flyCrashLand"));
		Frames(50);
		Assert.Equal(DragonState.Stalking, States.CurrentDragonState);
	}

	[Fact]
	public void BreathMakesFirePuffsThatCostStaminaUntilReleased()
	{
		AudioSource fire = scene.Dragon.GetComponentsInChildren<AudioSource>()[0];
		Hold("Fire2");
		Frames(2);
		Assert.True(fire.isPlaying);
		GameObject puff = Named("FirePuff(Clone)")[0];
		float z = puff.transform.position.z;
		Frames(1);
		Assert.InRange(puff.transform.position.z - z, 1.19f, 1.21f);
		Frames(98);
		// Over 101 frames of breath, 34 puffs cost 34 stamina from 100, one per puff, about one
		// puff every three frames.
		Assert.Equal(34, Named("FirePuff(Clone)").Length);
		Assert.Equal(66f, Vital("Stamina"));
		Release("Fire2");
		Frames(1);
		Assert.Equal(BreathingState.Empty, scene.Dragon.GetComponent<AttackStates>().currentBreathingState);
		Assert.False(fire.isPlaying);
		Frames(110);
		Assert.Empty(Named("FirePuff(Clone)"));
		Assert.Equal(66f, Vital("Stamina"));
	}

	[Fact]
	public void BreathStopsByItselfWhenStaminaOrBreathIsSpentAndBreathRefills()
	{
		AttackStates attack = scene.Dragon.GetComponent<AttackStates>();
		// This leaves 2 stamina, so ten frames of breath spend it, and the attack stops without
		// Fire2 being released.
		CharacterManager.CurrentCharacter.Vital("Stamina").DecreaseVital(98f);
		Hold("Fire2");
		Frames(10);
		Assert.Equal(0f, Vital("Stamina"));
		Assert.Equal(BreathingState.Empty, attack.currentBreathingState);
		Release("Fire2");

		CharacterManager.CurrentCharacter = new Character("Dragon", "Red");
		scene.NetworkedDragon.GetComponent<AttackStates>().maxBreath = 0.1f;
		var other = (AttackStates)Object.Instantiate(scene.NetworkedDragon.GetComponent<AttackStates>(), new Vector3(0, 0, 0), Quaternion.identity);
		Frames(1);
		// Starts one attack on the clone, runs frames until it stops Blowing or 50 frames pass,
		// and returns the stamina spent, which at one per puff is the puff count.
		System.Func<float> blow = () => {
			float before = Vital("Stamina");
			other.StartBreathAttack();
			for (int i = 0; i < 50 && other.currentBreathingState == BreathingState.Blowing; i++)
				Frames(1);
			return before - Vital("Stamina");
		};
		// 0.1 s of breath makes five puffs; spent, it allows one more at once, and five after 0.4 s.
		Assert.Equal(5f, blow());
		Assert.Equal(1f, blow());
		Frames(20);
		Assert.Equal(5f, blow());
	}

	[Fact]
	public void ClawTakesStaminaAndDamagesOnlyWithinItsWindow()
	{
		GameObject villager = scene.VillagerList[0];
		villager.GetComponent<AI>().enabled = false;
		itemState item = villager.GetComponent<itemState>();
		Vector3 away = villager.transform.position, inReach = new Vector3(100, 0, 101.5f);
		Hold("Fire1");
		Frames(1);
		Release("Fire1");
		Frames(1);
		Assert.Equal(80f, Vital("Stamina"));
		Assert.True(DragonAnimation.IsPlaying("clawAttack"));
		// The window runs from 0.3 s to 0.8 s after the swing: entering at 0.1 s and 0.9 s does nothing.
		int elapsed = 0;
		// Counting from one frame after the release, the villager is in reach for a single frame
		// at frames 5, 20 and 45; only frame 20, at 0.4 s, lies in the window, so one hit lands.
		foreach (int enterAt in new[] { 5, 20, 45 })
		{
			villager.transform.position = away;
			Frames(enterAt - elapsed);
			villager.transform.position = inReach;
			Frames(1);
			elapsed = enterAt + 1;
		}
		Assert.Equal(180f, item.getHP());
		Frames(50);
		Assert.True(DragonAnimation.IsPlaying("idle"));
	}

	[Fact]
	public void InputKeepsToTheRulesOfGroundAndAir()
	{
		Input.SetAxis("Mouse Y", -10f);
		Frames(2);
		Assert.Equal(0f, scene.Dragon.transform.rotation.eulerAngles.x);
		Input.SetAxis("Mouse Y", 0f);
		Hold("Fly");
		Frames(1);
		// In the air, strafing and the claw are ignored: no strafe state is set and no stamina is
		// spent.
		scene.Dragon.transform.position = new Vector3(100, 20, 100);
		Hold("Right");
		Hold("Fire1");
		Frames(1);
		Release("Fire1");
		Frames(1);
		Assert.Equal(DragonStates.StrafeState.None, States.CurrentStrafeState);
		Assert.Equal(100f, Vital("Stamina"));
		Hold("Run");
		Frames(1);
		Assert.Equal(DragonState.Glide, States.CurrentDragonState);
		Release("Fly");
		Frames(1);
		Assert.Equal(DragonState.Glide, States.CurrentDragonState);
	}

	[Fact]
	public void ATakeOffJustAfterALandingFliesOnPastTheLandingClip()
	{
		Hold("Fly");
		Frames(1);
		// Releasing Fly starts the landing clip; a new take-off during that clip must still reach
		// full flight, so the dragon is Flying and above ground 75 frames later.
		Release("Fly");
		Frames(2);
		Assert.True(DragonAnimation.IsPlaying("flyLand"));
		Hold("Fly");
		Hold("Forward");
		Input.SetAxis("Mouse Y", -10f);
		Frames(2);
		Input.SetAxis("Mouse Y", 0f);
		Frames(73);
		Assert.Equal(DragonState.Flying, States.CurrentDragonState);
		Assert.True(Position.y > 0f);
	}

	[Fact]
	public void NothingMovesOrHarmsTheDragonWhileTheGameIsPaused()
	{
		GameObject ahead = scene.VillagerList[0];
		Vector3 standing = ahead.transform.position;
		// While the game is paused, 200 frames of Forward and Fire2 leave the position, stamina,
		// health and the villager ahead unchanged.
		GameManager.PauseGame();
		Hold("Forward");
		Hold("Fire2");
		Frames(200);
		Assert.Equal(100f, Position.z);
		Assert.Equal(100f, Vital("Stamina"));
		Assert.Equal(100f, Vital("Health"));
		Assert.Equal(standing, ahead.transform.position);
		// Loading the region resumes play, so the still-held Forward moves the dragon within 10
		// frames.
		scene.Gui.SendMessage("LoadFoothillsOfMahr");
		Frames(10);
		Assert.True(Position.z > 100f);
	}
}
