/*
 * A Timer adds up the time passed to its Update and fires its tick event once the sum passes the
 * trigger time, then stops. TimerManager feeds every registered timer Time.deltaTime each frame.
 * Firing does not remove a timer: it stays listed and idle until Destroy, and Restart can reuse
 * it.
 */
using UnityEngine;

//使用教程：
//1.TimerManager 要加在场景对像上
//2.将定时触发的函数签名设成回调函数的格式
//3.声明一个Timer对像 Timer a = new Timer(1); a.tick += TriggerFunction(...);
//4.TimerManager.AddTimer(a)


public class Timer
{
	private bool b_Tricking;
	private bool b_Destroying;

	private float f_CurTime;
	private float f_TriggerTime;

	private Object Obj;
    public delegate void EventHandler(Timer t,Object obj);
	public event EventHandler tick;


	public Timer(float second, EventHandler tk=null, Object obj=null)
	{
		Obj = obj;
		tick += tk;
		f_CurTime = 0.0f;
		f_TriggerTime = second;		
    }

	public void Start()
	{
        b_Tricking = true;
		b_Destroying = false;
	}

	public void Update(float deltaTime)
	{
		if(b_Tricking == true)
		{
			f_CurTime+=deltaTime;
			// The check is strictly greater: a 1-second timer fed 0.5 per frame reaches 1.0
			// without firing and fires at 1.5.
			if (f_CurTime > f_TriggerTime)
			{
				// Ticking is cleared before the handler runs, so a handler that calls Restart or
				// Continue starts a new round.
				b_Tricking = false;
                tick(this, Obj);
			}
		}
    }
    
    public void Stop()
    {
        b_Tricking = false;
    }

    public void Continue()
    {
        // f_CurTime is kept, so after Stop the timer resumes where it paused; Restart sets it back
        // to zero.
        b_Tricking = true;
    }

    public void Restart()
    {
        b_Tricking = true;
        f_CurTime = 0.0f;
    }

    public void ResetTriggerTime(float second)
    {
        f_TriggerTime = second;
    }

	public void Destroy()
	{
		b_Destroying = true;
	}
    
    public bool IsDestroy()
    {
        return b_Destroying;
    }
}

public class TimerManager : MonoBehaviour 
{
	private System.Collections.Generic.List<Timer> mList = new System.Collections.Generic.List<Timer>();

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		for (int i = 0; i < mList.Count; i++)
		{
			if(mList[i].IsDestroy())
			{
				mList[i] = null;
				// Removing at i-- leaves the index on the next timer, so a timer marked destroyed
				// is dropped the next frame without a final Update.
				mList.RemoveAt(i--);
				continue;
			}

			mList[i].Update(Time.deltaTime);
		}
    }
    
    public void AddTimer(Timer timer)
    {
        mList.Add(timer);
        timer.Start();
    }

    public void RemoveAll()
    {
        for (int i = 0; i < mList.Count; i++)
        {
           mList[i] = null; 
        }
        mList.Clear();
    }
}
