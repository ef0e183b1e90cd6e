using System;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.Operations
{
  public class LoginUserOperation : OperationBase
  {
    /// <summary>
    /// Used to store the passcode for use in the login dialogue.
    /// </summary>
    private readonly string _passcode;

    /// <summary>
    /// Constructor
    /// </summary>
    public LoginUserOperation(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog,
      string passcode)
      : base(connection, firmwareDriver, sessionLog)
    {
      _passcode = passcode;
    }

    /// <summary>
    /// Gets the User bases login command for the passcode provided in the constructor.
    /// </summary>
    /// <returns>The command bytes</returns>
    public override byte[] GetCommand()
    {
      return FirmwareDriver.LoginUserCommand(_passcode);
    }

    /// <summary>
    /// Decode the reply. This can throw an exception. The operation will catch that and use it to
    /// produce a ConnectionFailed reply.
    /// </summary>
    /// <param name="reply">The bytes that were supposed to be the reply.</param>
    /// <returns>The authenticated user portion will be in the reply if it all works
    /// ... but other circumstances might produce a reply that is not a UserBasedLoginReply.</returns>
    public override IPanelReply DecodeReply(byte[] reply)
    {
      // A ConnectToPanelException becomes a LoginUserReply that carries its ActionResult and user
      // index -1. Any other decoding error is wrapped in ConnectToPanelException and thrown to the
      // caller.
      try
      {
        AuthenticatedUser user = FirmwareDriver.DecodeUserBasedLoginReply(reply, _passcode);
        // A successful login is reported as KeyExchanged with the user index the panel returned.
        return new LoginUserReply(ActionResults.KeyExchanged, user.UserIndex);
      }
      catch (ConnectToPanelException ex)
      {
        return new LoginUserReply(ex.ActionResult, -1);
      }
      catch (Exception ex)
      {
        throw new ConnectToPanelException("Error decoding UserBaseLoginReply", ex);
      }
    }

    /// <summary>
    /// Description to be used in logging.
    /// </summary>
    public override string SessionLogDescription
    {
      get { return "Login User"; }
    }

    /// <summary>
    /// Get the operation type for the monitoring system.
    /// </summary>
    public override OperationTypes OperationType
    {
      get { return OperationTypes.Command; }
    }

    /// <summary>
    /// This is also used for logging.
    /// </summary>
    public override string OperationTypeName
    {
      get { return "LoginUser"; }
    }
  }
}
