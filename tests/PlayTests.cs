/*
 * Plays the game end to end through xunit tests. Each test starts a fresh game through Host, moves
 * players with WalkTo, presses pad buttons with Host.Press and advances time with Host.Wait, then
 * asserts on objects found in the scene. Radio calls are triggered by reading PilotChair's private
 * events list through reflection and invoking the matching event. Use and Solve press whatever
 * keys Host.ShownKeys reports, and tests compare the returned count with expected challenge
 * lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The game's state is static, as in the engine: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game on the ship as the example does and plays it through the pads.
/// </summary>
public class PlayTests
{
    public PlayTests()
    {
        // xunit builds a new instance for every test, so each test gets this start and one 0.02 s
        // step before its helpers search for objects.
        Host.Start(1);
        Host.Wait(0.02f);
    }

    /// <summary>
    /// Takes the first object found, so it throws when none exists.
    /// </summary>
    static T One<T>() => Object.FindObjectsOfType<T>()[0];

    /// <summary>
    /// Player numbers are 1-based and follow the order FindObjectsOfType returns; the tests use
    /// players 1 to 4.
    /// </summary>
    static PlayerActor Player(int number) => Object.FindObjectsOfType<PlayerActor>()[number - 1];

    /// <summary>
    /// Maps the slider inversely onto 0 to 180: value 1 gives 0, and value 0.75 gives (1 - 0.75) *
    /// 180 = 45.
    /// </summary>
    static float Progress => (1 - One<Slider>().value) * 180;

    static string EndText => One<TextMeshProUGUI>().text;

    /// <summary>
    /// Single throws unless exactly one instance has that name.
    /// </summary>
    static EventInteraction Breakdown(string name) => EventInteraction.Instances.Single(e => e.gameObject.name == name);

    /// <summary>
    /// Runs the radio call's event, as accepting it at the chair does.
    /// </summary>
    static void Call(string title) =>
        ((List<PilotChair.Event>)typeof(PilotChair).GetField("events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(One<PilotChair>()))
            .First(e => e.title.StartsWith(title)).onAccepted.Invoke();

    static float Drain()
    {
        // Measures morale lost over one second; tests divide two drains, so a result of 3 means
        // three times the normal rate.
        var before = One<Morale>().Value;
        Host.Wait(1);
        return before - One<Morale>().Value;
    }

    /// <summary>
    /// The players hold the stick towards x until they reach it.
    /// </summary>
    static void WalkTo(float x, params int[] players)
    {
        // A copy, so reached players can be removed without touching the params array.
        var walking = players.ToList();
        // 1000 steps of 0.02 s cap the walk at 20 s; a player still short then simply stops
        // getting input.
        for (int frame = 0; frame < 1000 && walking.Count > 0; frame++)
        {
            // Iterates a snapshot because players are removed inside the loop.
            foreach (var p in walking.ToList())
            {
                var dx = x - Player(p).transform.position.x;
                // Within 0.1 the stick is released; otherwise it is pushed fully toward the
                // target, e.g. at x 3 with target 1, dx is -2 and the stick is -1.
                Host.Stick(p, Math.Abs(dx) < 0.1f ? 0 : Math.Sign(dx), 0);
                if (Math.Abs(dx) < 0.1f) walking.Remove(p);
            }
            Host.Wait(0.02f);
        }
    }

    /// <summary>
    /// A at the nearest station, then each key that the QteUI shows; returns how many were pressed.
    /// </summary>
    static int Use(int p)
    {
        // The one-step wait lets the challenge show its keys before Solve reads them.
        Host.Press(p, "A");
        Host.Wait(0.02f);
        return Solve(p);
    }

    static int Solve(int p)
    {
        int presses = 0;
        // Always presses the first key shown and counts until none are shown.
        for (string[] keys; (keys = Host.ShownKeys(Player(p))).Length > 0; presses++) Host.Press(p, keys[0]);
        return presses;
    }

    [Fact]
    public void AnyButtonInTheTutorialLeadsToTheShip()
    {
        // Replaces the constructor's start; one B from player 3 must load build index 1 with
        // exactly one Engine.
        Host.Start(0);
        Host.Press(3, "B");
        Host.Wait(1.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Single(Object.FindObjectsOfType<Engine>());
    }

    [Fact]
    public void TheStickWalksAndFlipsAndClimbsTheLadderToTheUpperDeck()
    {
        var p2 = Player(2);
        Host.Stick(2, -1, 0);
        Host.Wait(0.5f);
        // Half a second of left stick puts player 2 between 0.9 and 1.2, with the sprite flipped.
        Assert.InRange(p2.transform.position.x, 0.9f, 1.2f);
        Assert.True(p2.GetComponent<SpriteRenderer>().flipX);
        WalkTo(11, 2);
        Assert.False(p2.GetComponent<SpriteRenderer>().flipX);
        // Holding up at x 11 climbs above 4.8 within 1.5 s; walking away then leaves the player
        // standing at 4.8.
        Host.Stick(2, 0, 1);
        Host.Wait(1.5f);
        Assert.True(p2.transform.position.y > 4.8f);
        WalkTo(8, 2);
        Host.Wait(0.5f);
        Assert.Equal(4.8f, p2.transform.position.y, 3);
    }

    [Fact]
    public void XPicksUpTheNearestItemWhichFollowsAndXWithNothingInReachDropsIt()
    {
        WalkTo(-5.5f, 1);
        Host.Press(1, "X");
        // Single also checks that only one item was picked up.
        var food = Item.Instances.Single(i => i.IsPickedUp);
        Assert.Equal("Raw food", food.gameObject.name);
        WalkTo(1, 1);
        // With the player at x 1 the carried food sits at x 2.
        Assert.Equal(2, food.transform.position.x, 1);
        Host.Press(1, "X");
        Assert.False(food.IsPickedUp);
        Host.Wait(1);
        // Dropped food settles at y 0.25 within one second.
        Assert.Equal(0.25f, food.transform.position.y, 3);
    }

    [Fact]
    public void FuelDrainsProgressHaltsAtZeroAndCarriedFuelRefillsUpToTheMaximum()
    {
        var engine = One<Engine>();
        WalkTo(-9, 1);
        Host.Press(1, "X");
        WalkTo(-7, 1);
        // The engine has already burned fuel since the start.
        Assert.True(engine.FuelValue < engine.MaxFuel);
        Host.Press(1, "A");
        Host.Wait(0.04f);
        Assert.Equal(engine.MaxFuel, engine.FuelValue, 1);
        Assert.Equal(2, Item.Instances.OfType<Fuel>().Count());
        // 61 s without refuelling empties a full tank; after that progress stays the same over a
        // further second.
        Host.Wait(61);
        Assert.Equal(0, engine.FuelValue);
        var halted = Progress;
        Host.Wait(1);
        Assert.Equal(halted, Progress);
    }

    [Fact]
    public void RawFoodAndTheShownKeysAtTheStoveGiveProcessedFood()
    {
        WalkTo(-5.5f, 1);
        Host.Press(1, "X");
        WalkTo(-4, 1);
        Use(1);
        Host.Wait(0.04f);
        Assert.Single(Item.Instances, i => i.IsCategory(ItemCategory.ProcessedFood));
        Assert.DoesNotContain(Item.Instances, i => i.IsCategory(ItemCategory.RawFood));
    }

    [Fact]
    public void ProcessedFoodAtTheTableRaisesMoraleAndAPlusRisesAndGoes()
    {
        // The call's event must leave one processed food item within 2 s, which player 1 fetches
        // and brings to x -1.
        Call("Essen");
        Host.Wait(2);
        WalkTo(Item.Instances.Single(i => i.IsCategory(ItemCategory.ProcessedFood)).transform.position.x, 1);
        Host.Press(1, "X");
        WalkTo(-1, 1);
        var before = One<Morale>().Value;
        Host.Press(1, "A");
        Host.Wait(0.02f);
        // One meal raises morale by 0.049 to 0.05.
        Assert.InRange(One<Morale>().Value - before, 0.049f, 0.05f);
        var plus = One<PlusLogic>().transform;
        var y = plus.position.y;
        Host.Wait(1);
        Assert.True(plus.position.y > y);
        Host.Wait(1);
        Assert.Empty(Object.FindObjectsOfType<PlusLogic>());
    }

    [Fact]
    public void ACompletedRadioChallengePutsACallOnTheChairAndAInTimeRunsIt()
    {
        var label = One<TextMeshPro>();
        // Player 2's starting station holds the radio challenge; completing it fills the chair
        // label.
        Use(2);
        Assert.NotEqual("", label.text);
        WalkTo(-4, 3);
        Host.Press(3, "A");
        Host.Wait(0.02f);
        // Two A presses one step apart, the first starting the chair's challenge and the second
        // finishing it, must run the call: the label clears and one plus appears.
        Host.Press(3, "A");
        Assert.Equal("", label.text);
        Assert.Single(Object.FindObjectsOfType<PlusLogic>());
    }

    [Fact]
    public void TheSpawnerBreaksSomethingWithinItsIntervalAndTheShownKeysFixIt()
    {
        // After 40 s at least one breakdown is active; the loop then waits up to 40 s more for
        // Cooling itself.
        Host.Wait(40);
        Assert.Contains(EventInteraction.Instances, e => e.IsActive);
        var cooling = Breakdown("Cooling");
        for (int i = 0; i < 2000 && !cooling.IsActive; i++) Host.Wait(0.02f);
        WalkTo(5, 2);
        Use(2);
        Assert.False(cooling.IsActive);
    }

    [Fact]
    public void AnO2LeakDrainsMoraleFasterUntilItsChallengeEndsIt()
    {
        var normal = Drain();
        Call("Meteoritenschauer");
        Assert.InRange(Drain() / normal, 2.9f, 3.1f);
        WalkTo(0, 4);
        // Player 4 needs 10 keys for the leak's challenge.
        Assert.Equal(10, Use(4));
        Assert.Empty(Object.FindObjectsOfType<O2>());
        Assert.InRange(Drain() / normal, 0.9f, 1.1f);
    }

    [Fact]
    public void RadiationDrainsLessWhileAllFourShelterAndEndsAfterItsDuration()
    {
        var normal = Drain();
        Call("Sonnensturm");
        // A second storm while one is in force restarts it, without compounding.
        Call("Sonnensturm");
        // Two storms give four times the normal drain, not more.
        Assert.InRange(Drain() / normal, 3.9f, 4.1f);
        // Only with all four players at x -12 does the drain fall back to normal; player 4 leaving
        // restores the fourfold rate.
        WalkTo(-12, 1, 2, 3, 4);
        Assert.InRange(Drain() / normal, 0.9f, 1.1f);
        WalkTo(-8, 4);
        Assert.InRange(Drain() / normal, 3.9f, 4.1f);
        // Nine further seconds outlast the storm.
        Host.Wait(9);
        Assert.InRange(Drain() / normal, 0.9f, 1.1f);
    }

    [Fact]
    public void HyperspaceAddsThirtySecondsOfProgress()
    {
        var before = Progress;
        Call("Hyperraumsprung");
        Host.Wait(3);
        Assert.InRange(Progress - before, 30.4f, 30.6f);
    }

    [Fact]
    public void HomeWinsZeroMoraleLosesAndEitherReloadsAfterFiveRealSeconds()
    {
        for (int i = 0; i < 6; i++)
        {
            // Six jumps 2.5 s apart bring the ship home.
            Call("Hyperraumsprung");
            Host.Wait(2.5f);
        }
        Host.Wait(0.2f);
        Assert.Equal("Wir sind zuhause!", EndText);
        Assert.Equal(0.1f, Time.timeScale);
        // The end text is still shown after 4.5 s and gone at 5 s, with time scale back at 1.
        Host.Wait(4.5f);
        Assert.NotEqual("", EndText);
        Host.Wait(0.5f);
        Assert.Equal("", EndText);
        Assert.Equal(1, Time.timeScale);

        // Waits up to 300 s for morale to run out.
        for (int i = 0; i < 300 && EndText == ""; i++) Host.Wait(1);
        Assert.Equal("Die Crew hat die Reise aufgegeben!", EndText);
    }

    [Fact]
    public void TheItemSpawnerDropsAnItemInItsAreaInTimeAndSpawnFuelGivesThatMany()
    {
        var count = Item.Instances.Count;
        // Waits up to 22 s (1100 steps of 0.02 s) for the spawner's next item.
        for (int i = 0; i < 1100 && Item.Instances.Count == count; i++) Host.Wait(0.02f);
        var item = Item.Instances.Last().transform.position;
        Assert.InRange(item.x, -3, 1);
        Assert.InRange(item.y, 1.5f, 2.5f);
        var fuel = Item.Instances.OfType<Fuel>().Count();
        // The call's event must add two fuel items.
        Call("Tankstelle");
        Assert.Equal(fuel + 2, Item.Instances.OfType<Fuel>().Count());
    }

    [Fact]
    public void AWrongKeyOrRunningOutOfTimeFailsAChallenge()
    {
        var label = One<TextMeshPro>();
        Host.Press(2, "A");
        Host.Wait(0.02f);
        Assert.NotEmpty(Host.ShownKeys(Player(2)));
        // Up, a key not expected here, clears the shown keys at once.
        Host.Press(2, "Up");
        Assert.Empty(Host.ShownKeys(Player(2)));
        Host.Press(2, "A");
        // Waiting 7 s after a fresh start lets that challenge run out of time, so no call reaches
        // the chair.
        Host.Wait(7);
        Assert.Equal("", label.text);

        // A call left longer than its time fails at the chair, without its event.
        Use(2);
        WalkTo(-4, 3);
        // 15 s of waiting lets the call expire before player 3 presses A.
        Host.Wait(15);
        Host.Press(3, "A");
        Host.Wait(0.02f);
        Assert.Equal("", label.text);
        Assert.Empty(Object.FindObjectsOfType<PlusLogic>());
    }

    [Fact]
    public void ASpecialistNeedsTheKeysTimesPointSixFiveRoundedHalfToEven()
    {
        Call("Meteoritenschauer");
        WalkTo(0, 3);
        // A specialist needs 10 × 0.65 = 6.5 keys, rounded half to even to 6.
        Assert.Equal(6, Use(3));
    }

    [Fact]
    public void StationsInUseInactiveWithoutACallOrWithACallPendingRefuse()
    {
        WalkTo(-4, 3);
        Host.Press(3, "A");
        Host.Wait(0.02f);
        // A bar fill of 0 means the station refused; here the chair has no call.
        Assert.Equal(0, Host.BarFill(Player(3)));

        Host.Press(2, "A");
        WalkTo(1, 1);
        // Player 2 is still at that station, so it refuses player 1.
        Host.Press(1, "A");
        Host.Wait(0.02f);
        Assert.Equal(0, Host.BarFill(Player(1)));

        Solve(2);
        // After solving, the call is pending at the chair, so player 2's station refuses again.
        Host.Press(2, "A");
        Host.Wait(0.02f);
        Assert.Equal(0, Host.BarFill(Player(2)));

        WalkTo(5, 2);
        Host.Press(2, "A");
        Host.Wait(0.02f);
        // Cooling at x 5 is not broken, so it refuses too.
        Assert.Equal(0, Host.BarFill(Player(2)));
    }

    [Fact]
    public void TwoRequiredItemsNeedTwoCarriedAndAFullCarrierDropsInsteadOfPickingUp()
    {
        WalkTo(-9, 2);
        Host.Press(2, "X");
        Host.Press(2, "X");
        Assert.Equal(2, Item.Instances.Count(i => i.IsPickedUp));
        // A third X with both hands full drops everything instead of picking up.
        Host.Press(2, "X");
        Assert.DoesNotContain(Item.Instances, i => i.IsPickedUp);

        var powerCut = Breakdown("Power cut");
        powerCut.Activate();
        WalkTo(-9, 1);
        Host.Press(1, "X");
        WalkTo(8, 1);
        Host.Press(1, "A");
        Host.Wait(0.02f);
        // One carried fuel is not enough for the power cut's two.
        Assert.Equal(0, Host.BarFill(Player(1)));
        WalkTo(-9, 1);
        Host.Press(1, "X");
        WalkTo(8, 1);
        // With two fuels the power cut takes 8 keys and clears.
        Assert.Equal(8, Use(1));
        Assert.False(powerCut.IsActive);
    }
}
