/*
 * An enemy whose model spins every frame and which, once the player is found, takes AmistalSpawn
 * objects from its pool about once a second and sends each toward one of two child goal points in
 * turn. Spawn starts a new copy of itself after each wait. That is why StopAllCoroutines in
 * PlayerLost ends the chain, and the chain also ends once the enemy is dead. Dying quadruples the
 * spin before DieAfterBig runs.
 */
using System.Collections;
using UnityEngine;

public class Amistal : Enemy
{
    private AudioSource aS;
    private ObjectPool spawnPool;
    private Transform[] spawnGoals = new Transform[2];
    private int goalIndex = 0;
    private float spinSpeed = 70f;
    private float deathSpinMulti = 1;
    private WaitForSeconds spawnTime = new WaitForSeconds(1f);

    void Start()
    {
        aS = GetComponent<AudioSource>();
        spawnPool = GetComponent<ObjectPool>();
        spawnGoals[0] = trans.Find("SpawnGoalR");
        spawnGoals[1] = trans.Find("SpawnGoalL");
    }
    void Update()
    {
        model.Rotate(0, 0, (spinSpeed * deathSpinMulti) * Time.deltaTime);
    }

    public override void PlayerFound() { StartCoroutine(Spawn()); }
    // A dying one keeps its DieAfterBig; its spawn chain ends on its own once dead.
    public override void PlayerLost() { if (!dead) { StopAllCoroutines(); } }
    protected override void Dying()
    {
        deathSpinMulti = 4;
        StartCoroutine(DieAfterBig());
    }

    IEnumerator Spawn()
    {
        if (dead) { yield break; }
        GameObject spawn = spawnPool.Activate(trans.position, -1f);
        if (spawn != null)
        {
            spawn.GetComponent<AmistalSpawn>().Setup(spawnGoals[goalIndex].position);
            // Flips between the right goal (0) and the left goal (1), and only when the pool
            // actually returned a spawn.
            goalIndex = 1 - goalIndex;
            aS.Play();
        }
        yield return spawnTime;
        StartCoroutine(Spawn());
    }
}
