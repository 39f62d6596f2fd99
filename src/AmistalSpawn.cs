/*
 * A spawned enemy that first glides for one second from where it was activated to the goal passed
 * to Setup. After that, each frame it faces a point 4.5 units above the player and moves forward
 * at speed through the base class's controller. Touching the player makes it take damage equal to
 * its own hp.
 */
using System.Collections;
using UnityEngine;

public class AmistalSpawn : Enemy
{
    public float speed;
    private bool lerping = false;
    private Vector3 start;
    private Vector3 goal;

    void Update()
    {
        charCtrlTrans.LookAt(Player.trans.position + Vector3.up * 4.5f);
        model.eulerAngles = new Vector3(0, charCtrlTrans.localEulerAngles.y, 0);
        if (!lerping)
        {
            moveDirection = charCtrlTrans.forward * speed * Time.deltaTime;
            MoveCharCtrl();
        }
    }

    protected override void OnTriggerEnter(Collider other)
    {
        Player p = other.gameObject.GetComponent<Player>();
        if (p != null)
        {
            TakeDamage(hp, false);
        }
    }

    public void Setup(Vector3 g)
    {
        start = trans.position;
        goal = g;
        lerping = true;
        StartCoroutine(MoveToStart());
    }
    IEnumerator MoveToStart()
    {
        float startTime = Time.time;
        while (Time.time - startTime <= 1)
        {
            // The elapsed time already runs 0 to 1 here, so it serves directly as the lerp amount.
            trans.position = Vector3.Lerp(start, goal, Time.time - startTime);
            yield return null;
        }
        lerping = false;
    }
}
