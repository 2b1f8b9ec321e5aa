using System.Collections.Generic;
using System.Threading;

namespace MiveRel.ClusterService {
  /// <summary>
  /// Generic safe queue class (can be blocked)
  /// </summary>
  class BlockingQueue<T> {
    readonly int _Size;
    readonly Queue<T> _Queue = new Queue<T>();
    readonly object _Key = new object();
    bool _Quit = false;

    public BlockingQueue(int size) {
      _Size = size;
    }

    /// <summary>
    /// Quit from any blocking call (wait for item from empty queue/insert item into full queue)
    /// </summary>
    public void Quit() {
      lock(_Key) {
        _Quit = true;
        // Wakes every blocked caller so each one sees _Quit and returns.
        Monitor.PulseAll(_Key);
      }
    }

    /// <summary>
    /// Adds item to queue. Wait until item is added into queue (if queue is full) or queue cannot be used any more
    /// </summary>
    /// <param name="t">Item to add</param>
    /// <returns>True if item added into queue, false if queue cannot be used any more to add items</returns>
    public bool Enqueue(T t) {
      lock(_Key) {
        // Producers and consumers share one monitor, and PulseAll wakes both kinds, so the
        // condition is rechecked in a loop after every wake-up.
        while(!_Quit && _Queue.Count >= _Size)
          Monitor.Wait(_Key);
        // After Quit, items are refused even when there is room.
        if(_Quit) return false;
        _Queue.Enqueue(t);
        // PulseAll rather than Pulse, since a single Pulse could wake another producer and leave a
        // waiting consumer asleep.
        Monitor.PulseAll(_Key);
      }
      return true;
    }

    /// <summary>
    /// Returns item from queue, wait until there is item in queue
    /// </summary>
    /// <param name="t">Item from queue</param>
    /// <returns>True if we got item, False if queue cannot be used any more and we cannot get any more item so far</returns>
    public bool Dequeue(out T t) {
      t = default(T);

      lock(_Key) {
        while(!_Quit && 0 == _Queue.Count)
          Monitor.Wait(_Key);
        // Tests the count, not _Quit, so items left after Quit are still drained; false only once
        // the queue is empty.
        if(0 == _Queue.Count) return false;
        t = _Queue.Dequeue();
        Monitor.PulseAll(_Key);
      }

      return true;
    }
  }
}
