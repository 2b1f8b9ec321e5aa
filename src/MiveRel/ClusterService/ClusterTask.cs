using System;
using System.Threading;
using MiveRel.DTO;

namespace MiveRel.ClusterService {
  public class ClusterTask : IDisposable {
    // Actual task function
    private Func<DtoStatus> TaskFunction;

    #region Protected fields

    protected DtoStatus status = null;
    protected Exception exception = null;
    protected AutoResetEvent completedEvent;
    protected volatile bool completed = false;

    #endregion

    #region Protected methods

    /// <summary>
    /// Dispose sets the event to null, so signalling after disposal is skipped.
    /// </summary>
    protected void SignalCompletionEvent() {
      if (completedEvent != null) completedEvent.Set();
    }
    #endregion

    #region Public methods

    public ClusterTask(Func<DtoStatus> taskFunction, AutoResetEvent completedEvent = null){
      TaskFunction = taskFunction;
      this.completedEvent = completedEvent ?? new AutoResetEvent(false);
    }

    public void Execute(){
      // Every exception is caught so the completion event is always set and waiters are not left
      // until their timeout.
      try{
        status = TaskFunction.Invoke();
      } catch (Exception e) {
        exception = e;
      }
      completed = true;
      SignalCompletionEvent();
    }

    /// <summary>
    /// Waits for the task completion and returns the status it got
    /// </summary>
    /// <param name="millisecondsTimeout">Timeout to wait for. -1 for infinite.</param>
    /// <returns></returns>
    public DtoStatus GetStatus(int millisecondsTimeout = -1){
      // The default timeout of -1 waits until the task is finished; after a timeout a new Pending
      // status is returned rather than null. Once the task is finished, every call returns its status
      // without waiting, even after the event was consumed (by an earlier call or by the caller).
      if (completed || completedEvent.WaitOne(millisecondsTimeout)){
        // A status of success becomes SwClusterTaskException, while a failure code the task set is
        // kept, with the exception attached.
        if (exception != null) {
          //If status wasn't set by the task due to exception
          if (status == null) status = new DtoStatus(DtoStatus.EStatus.Success);
          //If status was set to success, but we got exception
          if (status.Success()) status.Status = DtoStatus.EStatus.SwClusterTaskException;
          //If exception is not set in status yet
          if (status.ExceptionValue == null) status.ExceptionValue = exception;
        }
        return status;
      }
      return new DtoStatus(DtoStatus.EStatus.Pending);
    }

    public void Dispose(){
      completedEvent = null;
    }

    #endregion
  }
}
