/*
 * Tests how villagers take damage, catch fire, spread and lose fire, die with food drops and come
 * back, and how their AI and animation respond. Several tests switch the AI off so that only
 * direct calls move or hurt a villager. Villagers reuse the dragon's state components, so their
 * movement is read through DragonStates.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VillagerTests : SceneTest
{
	GameObject ahead { get { return scene.VillagerList[0]; } }

	static DamageStruct Damage(float amount, DamageType type)
	{
		return new DamageStruct { amount = amount, damageType = type };
	}

	static float Distance(GameObject a, GameObject b)
	{
		return Vector3.Distance(a.transform.position, b.transform.position);
	}

	/// <summary>Fire hits of 10, fewer than would kill it, until it burns.</summary>
	static void SetOnFire(itemState item)
	{
		// At most 19 hits of 10, 190 in all, stay below the 200 HP a villager starts with, so the
		// loop stops on burning without killing it.
		for (int i = 0; i < 19 && !item.burning; i++)
			item.takeDamage(Damage(10, DamageType.fire));
	}

	[Fact]
	public void FirePuffsHitBurnAndKillAVillagerCrispy()
	{
		itemState item = ahead.GetComponent<itemState>();
		bool burned = false;
		item.OnBurning += () => burned = true;
		Hold("Fire2");
		// Eight frames of held fire must take at least 10 of its 200 HP.
		Frames(8);
		Assert.True(item.getHP() <= 190f);
		for (int i = 0; i < 200 && !item.isDead(); i++)
			Frames(1);
		Assert.True(item.isDead());
		Assert.False(ahead.activeSelf);
		// It caught fire, and its spreading fire went out when it stopped burning or died.
		Assert.True(burned);
		Assert.Empty(ahead.GetComponentsInChildren<DamageOverTime>());
		// A fire-killed villager leaves four food objects named after it, against two after a
		// physical death.
		Assert.Equal(4, Named(ahead.name + "_food").Length);
		float hp = item.getHP();
		item.takeDamage(Damage(50, DamageType.physical));
		Assert.Equal(hp, item.getHP());
	}

	[Fact]
	public void FireDamageCanSetAnItemBurningAndBurningTicksAndSpreads()
	{
		itemState item = ahead.GetComponent<itemState>();
		GameObject neighbour = scene.VillagerList[1];
		// With both AIs off, the neighbour stays 4 units away, so only the spreading fire can hurt
		// it.
		neighbour.GetComponent<AI>().enabled = false;
		ahead.GetComponent<AI>().enabled = false;
		neighbour.transform.position = ahead.transform.position + new Vector3(4, 0, 0);
		SetOnFire(item);
		Assert.True(item.burning);
		float hp = item.getHP();
		Frames(10);
		Assert.True(item.getHP() < hp - 2f);
		Assert.True(neighbour.GetComponent<itemState>().getHP() < 200f);
		// After a reset to the raised maximum, a non-flammable item must not ignite even from a
		// 100-point fire hit.
		item.maxHP = 1000f;
		item.Reset();
		item.flamable = false;
		item.takeDamage(Damage(100, DamageType.fire));
		Assert.False(item.burning);
	}

	[Fact]
	public void AnItemKilledMostlyByBlowsDiesNotCrispyInOrOutsideAStream()
	{
		itemState item = ahead.GetComponent<itemState>();
		item.takeDamage(Damage(200, DamageType.physical));
		Assert.True(item.isDead());
		Assert.False(ahead.activeSelf);
		Assert.Equal(2, Named(ahead.name + "_food").Length);
		Assert.All(Named(ahead.name + "_food"), f => Assert.Equal(5, f.GetComponent<Snack>().Pounds));
		// A villager in the stream comes back after 260 frames at full HP; the clone below,
		// outside any stream, stays inactive.
		Frames(260);
		Assert.True(ahead.activeSelf);
		Assert.Equal(200f, item.getHP());
		// An item outside any stream dies by itself.
		var loose = (GameObject)Object.Instantiate(scene.VillagerList[1], new Vector3(0, 0, 0), Quaternion.identity);
		Frames(1);
		loose.GetComponent<itemState>().takeDamage(Damage(200, DamageType.physical));
		Assert.True(loose.GetComponent<itemState>().isDead());
		Assert.False(loose.activeSelf);
	}

	static bool Moving(GameObject g)
	{
		return g.GetComponent<DragonStates>().CurrentForwardState == DragonStates.ForwardState.Forward;
	}

	[Fact]
	public void VillagersChaseAndMeleeFleeOrMill()
	{
		GameObject timid = scene.VillagerList[1], far = scene.VillagerList[2];
		// Even with its vision raised to 500, this villager is expected to keep walking within 80
		// units of where it began.
		far.GetComponent<AI>().visionDistance = 500f;
		float timidDistance = Distance(timid, scene.Dragon);
		Vector3 farStart = far.transform.position;
		// Turning to face the player on its left, and away from it to its right.
		ahead.transform.position = new Vector3(110, 0, 100);
		// Waits up to 100 frames until both walk forward, then checks that each faces within 1
		// degree of toward or away from the dragon.
		for (int i = 0; i < 100 && !(Moving(ahead) && Moving(timid)); i++)
			Frames(1);
		Vector3 dragon = scene.Dragon.transform.position;
		Assert.InRange(Vector3.Angle(ahead.transform.forward, dragon - ahead.transform.position), 0f, 1f);
		Assert.InRange(Vector3.Angle(timid.transform.forward, timid.transform.position - dragon), 0f, 1f);
		// After 400 more frames the chaser is within 3 units and has cut the player's Health below
		// 100, while the timid one is over 20 units farther off than at first.
		Frames(400);
		Assert.True(Distance(ahead, scene.Dragon) < 3f);
		Assert.True(Vital("Health") < 100f);
		Assert.True(Distance(timid, scene.Dragon) > timidDistance + 20f);
		Assert.Equal(DragonState.Walking, far.GetComponent<DragonStates>().CurrentDragonState);
		Assert.True(Vector3.Distance(far.transform.position, farStart) < 80f);
	}

	[Fact]
	public void VillagerAnimationFollowsMovementMeleeBurningAndDeath()
	{
		ahead.GetComponent<AI>().enabled = false;
		DragonStates states = ahead.GetComponent<DragonStates>();
		Animation animation = ahead.GetComponent<Animation>();
		itemState item = ahead.GetComponent<itemState>();
		Frames(1);
		states.Walk();
		states.MoveFoward();
		Assert.True(animation.IsPlaying("walk1"));
		states.Run();
		Assert.True(animation.IsPlaying("run"));
		states.StopForward();
		Assert.True(animation.IsPlaying("idle"));
		ahead.GetComponent<AttackStates>().MeleAttack1();
		Assert.True(animation.IsPlaying("attack spear"));
		Frames(35);
		Assert.True(animation.IsPlaying("prepare spear"));

		SetOnFire(item);
		Transform fire = ahead.transform.Cast<Transform>().Single(t => t.name == "BurningEffect(Clone)");
		item.StopBurning();
		// The flame outlives StopBurning by at least 245 frames and is gone 10 frames later, while
		// the spreading damage is already gone; the null check relies on Unity's equality for
		// destroyed objects.
		Frames(245);
		Assert.True(fire != null);
		Assert.False(item.burning);
		Assert.Empty(ahead.GetComponentsInChildren<DamageOverTime>());
		Frames(10);
		Assert.True(fire == null);
		// Dying while burning takes the flame and the spreading fire with it.
		item.Reset();
		SetOnFire(item);
		Assert.True(item.burning);
		item.takeDamage(Damage(500, DamageType.physical));
		Assert.True(animation.IsPlaying("die"));
		Frames(1);
		// One frame after death the villager has no child transforms left.
		Assert.Equal(new[] { ahead.transform }, ahead.GetComponentsInChildren<Transform>());
	}
}
