/*
 * Carries an operation outcome: a status code, an optional message fixed at construction, an
 * optional exception and a lazily created map of named extra results. Callers set the status,
 * attach results with AddCustomResult, then test Success or render the object through
 * FormatStatusMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiveRel.DTO
{
    public class DtoStatus
    {
        public enum EStatus
        {
            Success,
            /// <summary>
            /// Ok and OK share the value of Success, so Success() returns true for all three.
            /// </summary>
            Ok = Success,
            OK = Success,
            GeneralError,
            Fail,
            Error,
            Pending,
            SwClusterTaskException,
            InvalidParameter,
            MiveRelVvError,
            EntityAlreadyExists,
            VASA_BIND_TO_INWALID_MAC,
        }

        //
        // Properties
        //

        private EStatus _status;
        public EStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        private Exception _exception;
        public Exception ExceptionValue
        {
            get { return _exception; }
            set { _exception = value; }
        }

        /// <summary>
        /// Stays null until the first AddCustomResult call, so CustomResults can return null.
        /// </summary>
        private Dictionary<string, object> _customResults;
        public Dictionary<string, object> CustomResults
        {
            get { return _customResults; }
        }
        public KeyValuePair<string, object> CustomResultsFirst
        {
            // Throws while no result has been added, since the map is then null.
            get { return _customResults.First(); }
        }

        private string _message;
        public string Message
        {
            get { return _message; }
        }


        public DtoStatus(EStatus status = EStatus.Success)
        {
            _status = status;
        }
        public DtoStatus(EStatus status, string message)
        {
            _status = status;
            _message = message;
        }


        public bool Success()
        {
            return _status == EStatus.Success;
        }


        public void AddCustomResult(string name, object value)
        {
            if (_customResults == null) _customResults = new Dictionary<string, object>();
            // Dictionary.Add throws on a repeated name instead of overwriting the earlier value.
            _customResults.Add(name, value);
        }


        public static string FormatStatusMessage(DtoStatus status)
        {
            // This branch reads ExceptionValue.Message, so ExceptionValue must be set for this
            // status.
            if (status.Status == EStatus.SwClusterTaskException)
            {
                return string.Format("Status:{0}; Exception: {1}; Exception message: {2};", 
                    status.Status, status.ExceptionValue, status.ExceptionValue.Message);
            }
            else
            {
                // For example, status Fail with message "x" gives "Status:Fail; Message: x;".
                return string.Format("Status:{0}; Message: {1};", status.Status, status.Message);
            }
        }
    }
}
