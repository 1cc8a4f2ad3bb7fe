using System;
using UnityEngine;

/// <summary>
/// A jump: StartJump arms it, the first GetJumpStatePosition gives the take-off speed that reaches
/// the asked height under the current gravity, and landing ends it. One jump at a time until it
/// lands or the count is cleared.
/// </summary>
public class JumpState
{
    private const int kMaxJumps = 1;

    public event Action OnJumpInitiated;

    public bool Jumping { get; private set; }
    public bool IsStartJump { get; private set; }
    public bool IsEndJump = true;

    private int d_jumpCount;
    private float d_height;

    public void ClearJumpCount()
    {
        d_jumpCount = 0;
    }

    public void AbortJump()
    {
        Jumping = false;
        IsStartJump = false;
    }

    public void StartJump(float time, float y, float height, bool b)
    {
        if (d_jumpCount >= kMaxJumps)
        {
            return;
        }
        d_jumpCount++;
        d_height = height;
        Jumping = true;
        IsStartJump = true;
        IsEndJump = false;
        if (OnJumpInitiated != null)
        {
            OnJumpInitiated();
        }
    }

    /// <summary>
    /// The vertical speed for this frame.
    /// </summary>
    public float GetJumpStatePosition(float verticalSpeed, float time, float mapSpeed, float gravity, bool isGrounded)
    {
        if (IsStartJump)
        {
            IsStartJump = false;
            return Mathf.Sqrt(2f * gravity * d_height);
        }
        if (isGrounded && verticalSpeed <= 0f)
        {
            Jumping = false;
            d_jumpCount = 0;
        }
        return verticalSpeed;
    }
}
