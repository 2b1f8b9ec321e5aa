using System;
using System.Threading;
using MiveRel.DTO;

namespace MiveRel.ClusterService {
  public class SwClusterTask : IDisposable {
    // Actual task function
    private Func<SwStatus> TaskFunction;

    #region Protected fields

    protected SwStatus status = null;
    protected Exception exception = null;
    protected AutoResetEvent completedEvent;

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

    public SwClusterTask(Func<SwStatus> taskFunction, AutoResetEvent completedEvent = null){
      TaskFunction = taskFunction;
      this.completedEvent = new AutoResetEvent(false);
    }

    public void Execute(){
      // Every exception is caught so the completion event is always set and waiters are not left
      // until their timeout.
      try{
        status = TaskFunction.Invoke();
      } catch (Exception e) {
        exception = e;
      }
      SignalCompletionEvent();
    }

    /// <summary>
    /// Waits for the task completion and returns the status it got
    /// </summary>
    /// <param name="millisecondsTimeout">Timeout to wait for. -1 for infinite.</param>
    /// <returns></returns>
    public SwStatus GetStatus(int millisecondsTimeout = 0){
      // The default timeout of 0 only polls; when the task is not finished, a new eSwTaskTimedOut
      // status is returned rather than null.
      if (completedEvent.WaitOne(millisecondsTimeout)){
        // A status of success becomes eGeneralException, while a failure code the task set is
        // kept, with the exception attached.
        if (exception != null) {
          //If status wasn't set by the task due to exception
          if (status == null) status = new SwStatus(SwStatus.EStatus.eSuccess);
          //If status was set to success, but we got exception
          if (status.Success()) status.Status = SwStatus.EStatus.eGeneralException;
          //If exception is not set in status yet
          if (status.ExceptionValue == null) status.ExceptionValue = exception;
        }
        return status;
      }
      return new SwStatus(SwStatus.EStatus.eSwTaskTimedOut);
    }

    public void Dispose(){
      completedEvent = null;
    }

    #endregion
  }
}
