using UnityEngine;
namespace ralrarex.Panorama.QJ.Common
{
/*!
	Does a task every duration seconds. Duration can be set to zero so that it
	will do it every frame.
 */
public class TimerDo
{
	//! delegate type: TimerDo::timerEvent
	public delegate void TimerEvent();
	//! a user hooks up to this event, and gets called at a specificed duration
	public event TimerEvent OnTimer;
	//! this is the duration between invoking the OnTimer event
	private float duration;

	//!< holds the current state of how much of the duration has elapsed
	private float timer;

	public TimerDo(float duration)
	{
		this.duration = duration;
		this.timer = 0;
	}

	/*!
	 * \brief Reset the timer after it expires
	 */
	public void reset(){	this.timer = 0.0f;	}

	/*!
	 * \brief Reset the timer after it expires and set new time
	 */
	public void reset(float duration){	this.timer = 0.0f;	this.duration=duration; }



	/*!
	 * \brief Checks to see if Timer has expired and invokes the callback
	 * \brief param Elapsed time for this frame
	 */
	public void HeartBeat(float elapsed)
	{
		// Time only builds up while a handler is attached, so with no handler the timer stays
		// where it was.
		if(OnTimer != null)
		{
			this.timer += elapsed;
			// A strict comparison, so duration 0 fires on every frame whose elapsed time is above
			// zero.
			if ( this.timer > this.duration)
			{
				OnTimer();
        // Any overshoot is dropped: with duration 1 and timer 1.2, the next count starts from 0.
        this.timer = 0.0f;
      }
		} 
	}

  public bool IsHaveCallBack()
  {
    bool b = true;
    if (OnTimer == null)
    {
      b = false;
    }
    return b;
  }
}
}
