using System;
using System.Reflection;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Exceptions;
using Mode2Protocol.PanelService.PanelReplies;
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Exceptions;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
  /// <summary>
  /// This operation runs several commands, any of which might fail. Override the RunCommands() method
  /// to implement the operation. Use the protected Connection and FirmwareDriver properties to gain
  /// access to the connection and the firmware driver.
  /// This base class catches a variety of specific and general exceptions... and matches the
  /// exceptions types to replies. This simplifies error handling in the callers of this class.
  /// </summary>
  /// <remarks>Note that this implementation uses the SendAndReceive method multiple times, and
  /// therefore does not produce correct log records (there is no description of what
  /// sequences are strung together.</remarks>
  public abstract class MultiCommandOperationBase : IOperation
  {
    /// <summary>
    /// Shared by all derived operations, so Execute logs under this base type's name, not the
    /// derived type's.
    /// </summary>
    private static readonly ILog Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// The connection that will be used to send commands.
    /// </summary>
    protected readonly IOneStepConnection Connection;

    /// <summary>
    /// The firmware driver that knows the honey-combed specifics of commands and replies.
    /// </summary>
    protected readonly IFirmwareDriver FirmwareDriver;

    /// <summary>
    /// Store useful information for debug and logging.
    /// </summary>
    protected readonly ISessionLog SessionLog;

    /// <summary>
    /// Constructor. An operation is created by the connection class to perform actions on
    /// a panel. The operation itself is thread safe. Only one operation will every execute
    /// at a time for a given conneciton.
    /// </summary>
    /// <param name="connection">The connection on which the operation will be executed.
    /// The connection will be in the correct state for the operation: e.g. an operation of type
    /// "command" will be sent on a connection that has been authenticated.</param>
    /// <param name="firmwareDriver">The firmware driver that builds commands and decodes replies.</param>
    /// <param name="sessionLog">Keeps a copy of the sends and receives to the panel.</param>
    protected MultiCommandOperationBase(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
    {
      // The "as" cast yields null, not an exception, when the connection is not an
      // IOneStepConnection; the error then shows up only when a derived operation first uses
      // Connection.
      Connection = connection as IOneStepConnection;
      FirmwareDriver = firmwareDriver;
      SessionLog = sessionLog;
    }

    /// <summary>
    /// This method defines the general structure of the operation. Exceptions that occur
    /// are caught and converted to specific replies. The work of the operation
    /// is done by implementing RunCommands. That guarantees that the exceptions
    /// that occur will be converted correctly.
    /// </summary>
    /// <returns>The reply that should be returned for this operation. </returns>
    public IPanelReply Execute()
    {
      // Catch order matters: the specific exception types must come before the general Exception
      // clause, or they would be reported as generic operation failures.
      try
      {
        /* There are operations where we may not want to throw an exception in the highest level..
         * For example, the operation might get a reply, but then fail. We might want to send back
         * the INVALID reply for the panel - but we this would avoid needing to throw in that event. **/
        return RunCommands();
      }
      catch (UnauthorizedAccessException ex)
      {
        if (Logger.IsErrorEnabled)
        {
          Logger.Error(SsiExtensionMethods.Fmt("Attempt to execute operation {0} was not authorized", OperationTypeName), ex);
        }
        return new NotAuthorizedReply{Message = OperationTypeName};
      }
      catch (System.Security.Authentication.AuthenticationException ex)
      {
        if (Logger.IsErrorEnabled)
        {
          Logger.Error("Attempt to authorize passcode failed", ex);
        }
        return new AuthenticationFailedReply();
      }
      catch (Exceptions.InvalidDataException ex)
      {
        if (Logger.IsErrorEnabled)
        {
          Logger.Error(SsiExtensionMethods.Fmt("Data Exception during operation {0}", OperationTypeName), ex);
        }
        return new PanelOperationFailedReply(this, ex);
      }
      catch (ConnectionTimeoutException ex)
      {
        if (Logger.IsErrorEnabled)
        {
          Logger.Error(SsiExtensionMethods.Fmt("Lost connection during operation {0}", OperationTypeName), ex);
        }
        return new ConnectionLostReply();
      }
      catch (ConfigurationChangedException ex)
      {
        if (Logger.IsErrorEnabled)
        {
          Logger.Error(SsiExtensionMethods.Fmt("Configuration changed during operation {0}", OperationTypeName), ex);
        }
        return new ConfigurationChangedReply();
      }
      catch (TimeoutException ex)
      {
        if (Logger.IsErrorEnabled)
        {
          Logger.Error(SsiExtensionMethods.Fmt("Lost connection during operation {0}", OperationTypeName), ex);
        }
        return new ConnectionLostReply();
      }
      catch (Exception ex)
      {
        if (Logger.IsErrorEnabled)
        {
          Logger.Error(SsiExtensionMethods.Fmt("Exception during operation {0}", OperationTypeName), ex);
        }
        return new PanelOperationFailedReply(this, ex);
      }
    }

    /// <summary>
    /// This method is used to add byte values to log messages. The firmware report invalid
    /// if the reply is not long enough. Therefore, this function checks the length of the
    /// reply before trying to log the value in byte position 2.
    /// </summary>
    /// <param name="message">The base message to record.</param>
    /// <param name="reply">The reply with the value that needs to be added to the end of the log message.</param>
    /// <returns>The message with the enum value of type PanelResponseTypes appended to the end.</returns>
    protected string FormatReplyText(string message, byte[] reply)
    {
      // A reply must have at least 3 bytes for byte 2 to hold the response type; e.g. a 2-byte
      // reply gives 2 > 1 and is reported as Invalid.
      if (2 > reply.Length - 1)
      {
        return SsiExtensionMethods.Fmt("{0} ({1})", message, PanelResponseTypes.Invalid);
      }
      return SsiExtensionMethods.Fmt("{0} ({1})", message, (PanelResponseTypes) reply[2]);
    }

    #region Implementing IEquitable<T>

    /// <summary>
    /// Here's a helper - the derived classess are used to process reply bytes when we get them,
    /// but we want to monitor what the thread is doing, so we just count how many operations
    /// of each type have happened.
    /// This implements part of the IEquitable contract
    /// </summary>
    /// <param name="other">Another operation to be compared to this one.</param>
    /// <returns>True if they are the same type.</returns>
    public bool Equals(OperationBase other)
    {
      if (other == null)
      {
        return false;
      }
      if (ReferenceEquals(this, other))
      {
        return true;
      }
      // Equality compares only hash codes, and the hash is the operation type name, so two
      // operations of the same type are treated as equal; a hash collision can also make unrelated
      // ones equal.
      return other.GetHashCode() == GetHashCode();
    }

    /// <summary>
    /// This implements part of the IEquitable contrace. It uses the hash code of the operation
    /// to reduce the number of comparisons that are needed.
    /// </summary>
    /// <param name="obj">Another operation that may or may not be equal. If it is not
    /// of the right type, we also return false.</param>
    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }
      if (ReferenceEquals(this, obj))
      {
        return true;
      }
      // Only OperationBase instances are compared, so two multi-command operations never compare
      // equal unless they are the same reference.
      if (!(obj is OperationBase))
      {
        return false;
      }
      return Equals((OperationBase) obj);
    }

    /// <summary>
    /// Calculates a hashcode for this operation based on its operation type name.
    /// </summary>
    public override int GetHashCode()
    {
      return OperationTypeName.GetHashCode();
    }

    /// <summary>
    /// Give a hint when we debug as to what this operation is.
    /// </summary>
    public override string ToString()
    {
      return OperationTypeName;
    }

    #endregion

    /// <summary>
    /// Various operations may send several commands to the panel. This must be over-ridden
    /// to implement the operation, and the base class will catch errors that occur.
    /// This is the really heavy lifting.
    /// </summary>
    public abstract IPanelReply RunCommands();

    /// <summary>
    /// Text to log when executing the command
    /// </summary>
    public abstract string SessionLogDescription { get; }

    /// <summary>
    /// Used to monitor the different kinds of protocol operations that are attempted
    /// </summary>
    public abstract OperationTypes OperationType { get; }

    /// <summary>
    /// Used by the monitoring system.
    /// </summary>
    public abstract string OperationTypeName { get; }
  }
}
