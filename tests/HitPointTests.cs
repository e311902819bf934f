/*
 * Checks that an animation hit point on a child object reaches each "OnHitPoint" listener with the
 * parent object, and that removing listeners one at a time changes which of them is called.
 * Messenger's table is static and shared, so the test removes both listeners before it ends.
 */
using System;
using UnityEngine;
using Xunit;

public class HitPointTests
{
    [Fact]
    public void OnHitPointReachesListenersWithTheParentObject()
    {
        GameObject hero = new GameObject("Hero");
        GameObject weapon = new GameObject("Weapon");
        weapon.transform.parent = hero.transform;
        AnimationEventHandler handler = weapon.AddComponent<AnimationEventHandler>();

        GameObject first = null;
        GameObject second = null;
        Callback<GameObject> firstListener = delegate(GameObject go) { first = go; };
        Callback<GameObject> secondListener = delegate(GameObject go) { second = go; };
        Messenger<GameObject>.AddListener("OnHitPoint", firstListener);
        Messenger<GameObject>.AddListener("OnHitPoint", secondListener);
        handler.OnHitPoint();
        Assert.Same(hero, first);
        Assert.Same(hero, second);

        // Removing one listener leaves the other.
        first = null;
        Messenger<GameObject>.RemoveListener("OnHitPoint", firstListener);
        handler.OnHitPoint();
        Assert.Null(first);
        Assert.Same(hero, second);

        // Removing the last listener deletes the message's entry, so a broadcast that requires a
        // listener throws.
        Messenger<GameObject>.RemoveListener("OnHitPoint", secondListener);
        Exception e = Assert.Throws<InvalidOperationException>(() => handler.OnHitPoint());
        Assert.Contains("OnHitPoint", e.Message);
        // Without a listener, this mode returns quietly instead of throwing.
        Messenger<GameObject>.Broadcast("OnHitPoint", hero, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
