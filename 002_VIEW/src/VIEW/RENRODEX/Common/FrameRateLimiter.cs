using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Members take ordinals 0 to 4 in declaration order; reordering changes each member's integer
    /// value.
    /// </summary>
    public enum FrameRateLimiter
    {
        NONE,           // No limit on frame rate.
        SET_MAX,        // Use set maximum.
        ALWAYS_VSYNC,   // Always run vsync (ignores frame limits).
        NEVER_VSYNC,    // Never run vsync  (ignores frame limits).
        ADAPTIVE_VSYNC
    };
}
