/*
 * Holds at most one pending swipe and applies it to the player when ProcessQueueAction runs.
 * QueueSwipe stores the latest swipe, but drops it if an exclusive direction is set and differs.
 * ProcessQueueAction then jumps, powerslides or changes lane depending on the direction and the
 * player's state. It also reports the swipe through OnExclusiveInputRecieved when the swipe
 * matches the exclusive direction.
 */
using System;
using UnityEngine;
[Serializable]
public class PlayerInputHandler
{
    public Action<SwipeDir> OnExclusiveInputRecieved;
    private SwipeDir? _exclusiveInput;
    private SwipeDir? _queuedInput;
    private float _inputJumpQueueTime;

    public PlayerInputHandler()
    {
    }

    public void ClearQueue()
    {
        this._queuedInput = new SwipeDir?();
    }

    public void ClearExclusiveInput()
    {
        this._exclusiveInput = new SwipeDir?();
    }

    public void SetExclusiveInput(SwipeDir input)
    {
        this._exclusiveInput = new SwipeDir?(input);
    }

    public static bool IsSwipe(SwipeDir input)
    {
        return input != SwipeDir.None;
    }

    public void QueueSwipe(SwipeDir dir)
    {
        this.QueueInputAction(dir);
    }

    private void QueueInputAction(SwipeDir action)
    {
        // A newer swipe overwrites an unprocessed one, None is never stored, and an up swipe also
        // records its time.
        if (!this._exclusiveInput.HasValue || this._exclusiveInput.Value == action)
        {
            if (PlayerInputHandler.IsSwipe(action))
            {
                this._queuedInput = new SwipeDir?(action);
                if (action == SwipeDir.Up)
                {
                    this._inputJumpQueueTime = Time.time;
                }
            }
        }
    }

    public void ProcessQueueAction(float gameTime, PlayerShoot player, PlayerMotion motion)
    {
        // A swipe whose condition fails stays queued and is retried on the next call, for example
        // left while CanCancelMove is false.
        if (this._queuedInput.HasValue)
        {
            SwipeDir dir = this._queuedInput.Value;
            bool canCancelMove = player.CanCancelMove();
            if (dir == SwipeDir.Up && canCancelMove)
            {
                if (this._inputJumpQueueTime + 0.4f < Time.time)
                {
                    this._queuedInput = new SwipeDir?();
                }
                if (this.CanJumpAndDown())
                {
                    player.OnJump();
                }
                this._queuedInput = new SwipeDir?();
            }
            else if (dir == SwipeDir.Down && !player.MovingToLane())
            {
                if (this.CanJumpAndDown())
                {
                    player.slideState.StartPowerslide();
                }
                this._queuedInput = new SwipeDir?();
            }
            else if (dir == SwipeDir.Left && canCancelMove)
            {
                // On LandscapeScroll maps CanSlide is false, so left and right swipes are consumed
                // without a lane change.
                if (this.CanSlide())
                {
                    player.SlideLeft();
                }
                this._queuedInput = new SwipeDir?();
            }
            else if (dir == SwipeDir.Right && canCancelMove)
            {
                if (this.CanSlide())
                {
                    player.SlideRight();
                }
                this._queuedInput = new SwipeDir?();
            }
            SwipeDir? exclusive = this._exclusiveInput;
            // Fires for a matching swipe whether or not its branch ran, so a swipe that stays
            // queued fires it again on each call.
            if (exclusive.HasValue && exclusive.GetValueOrDefault() == dir && exclusive.HasValue && this.OnExclusiveInputRecieved != null)
            {
                this.OnExclusiveInputRecieved(this._exclusiveInput.Value);
            }
        }
    }

    private bool CanSlide()
    {
        return !MapManager.Share.CheckCurrentMapType(WorldType.LandscapeScroll);
    }

    private bool CanJumpAndDown()
    {
        return true;
    }

    public bool SwipesOnly { get; set; }

}
