/*
 * Walks an object to a serialized target with its NavMeshAgent, optionally starting after a delay
 * on Start. StartNav enables the agent, sets the destination, sets the Animator's walk flag and
 * starts a coroutine that polls remainingDistance every frame after a half-second wait. Once
 * within stopDis it marks IsTargeted, raises onTarget, then runs the configured CompleteAction.
 * Meanwhile Update turns the model to face its horizontal velocity.
 */
using System;
using System.Collections;
using UnityEngine;

public class NavFinding : MonoBehaviour
{
    public enum CompleteAction
    {
        None,
        Destroy,
        Idle,//转入idle状态
        InvokeFunc
    }
    [SerializeField]
    private GameObject target;
    [SerializeField]
    private bool playOnAwake;
    [SerializeField]
    private float delayOnAwake;
    /// <summary>
    /// 当目标点到达之后执行的动作
    /// </summary>
    [SerializeField]
    private CompleteAction complete;
    [SerializeField]
    private string funcName;
    [SerializeField]
    private float stopDis = 0.5f;

    public event Action onTarget;

    public bool debug;

    public bool IsTargeted { get; private set; }

    /// <summary>
    /// Straight-line distance to the target, not the path length the agent reports.
    /// </summary>
    public float RemainingDis
    {
        get
        {
            return Vector3.Distance(target.transform.position, transform.position);
        }
    }

    private void Start()
    {
        if (playOnAwake)
            DllWraper.Timer(delayOnAwake, StartNav);
    }

    private void Update()
    {
        //如果速度向量不为0则将模型朝速度向量方向更新
        var velocity = GetComponent<UnityEngine.AI.NavMeshAgent>().velocity.normalized;
        // The vertical component is dropped so the model only turns about its vertical axis; a
        // zero velocity keeps the current facing.
        velocity = new Vector3(velocity.x, 0, velocity.z);
        if (Vector3.Distance(velocity, Vector3.zero) > 0)
            transform.forward = velocity;
    }

    private IEnumerator UpdateCheck()
    {
        yield return new WaitForSeconds(0.5f);
        // Unity keeps running coroutines of a disabled MonoBehaviour, so this condition is what
        // ends the checks when the component is disabled.
        while (enabled)
        {
            if (debug)
            {
                Debuger.Log(GetComponent<UnityEngine.AI.NavMeshAgent>().remainingDistance);
            }
            if (GetComponent<UnityEngine.AI.NavMeshAgent>().remainingDistance <= stopDis)
            {
                IsTargeted = true;
                var anim = GetComponent<Animator>();
                // The Animator is stopped before onTarget is raised; only the Idle action turns it
                // back on, with walk cleared.
                if (anim)
                    anim.enabled = false;
                onTarget.InvokeGracefully();
                // None, and any value without a case, does nothing further.
                switch (complete)
                {
                    case CompleteAction.Destroy:
                        Destroy(gameObject);
                        break;
                    case CompleteAction.Idle:
                        GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                        if (anim)
                        {
                            anim.SetBool("walk", false);
                            anim.enabled = true;
                        }
                        break;
                    case CompleteAction.InvokeFunc:
                        // SendMessage calls the method named funcName on every component of this
                        // GameObject.
                        SendMessage(funcName);
                        break;
                    default:
                        break;
                }
                // The coroutine ends after the first arrival; another StartNav is needed to check
                // again.
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void StartNav()
    {
        GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
        GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(target.transform.position);
        var anim = GetComponent<Animator>();
        if (anim)
        {
            anim.enabled = true;
            anim.SetBool("walk", true);
        }
        // Each call starts its own UpdateCheck, so repeated calls leave several checks running
        // until each finds the agent within stopDis.
        StartCoroutine(UpdateCheck());
    }
}
