/*
 * Adds an Empty() check to any Queue, true when its Count is zero.
 */
using System.Collections.Generic;

public static class QueueExtensions {
    public static bool Empty<T>(this Queue<T> self) { return self.Count == 0; }
}
