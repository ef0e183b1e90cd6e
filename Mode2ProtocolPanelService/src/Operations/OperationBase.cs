/*
 * Runs a panel operation as a single command-and-reply exchange. A subclass supplies the command
 * bytes, a log description and a decoder, and Execute sends the command, logs the reply with its
 * response type, then returns the decoded reply. Most failures come back as reply objects rather
 * than exceptions; a configuration change is rethrown to the caller. Equality compares hash codes,
 * which by default come only from OperationTypeName, so subclasses fold their parameters into
 * GetHashCode to tell instances apart.
 */
using System;
using System.Reflection;
using System.Security.Authentication;
using log4net;
using log4net.Config;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Exceptions;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.PanelReplies;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;
using ServiceModel.Interfaces;
using Ssi.Utility;
using Ssi.Utility.ExtensionMethods;

namespace Mode2Protocol.PanelService.Operations
{
    public abstract class OperationBase : IOperation
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ILog OperationLogger = LogManager.GetLogger("OperationTimeLogger");


        protected readonly IOneStepConnection Connection;
        protected readonly IFirmwareDriver FirmwareDriver;
        protected readonly ISessionLog SessionLog;

        /// <summary>
        /// Returns the next subcommand required to execute this operation in the form of an array of bytes
        /// </summary>
        public abstract byte[] GetCommand();

        /// <summary>
        /// Decode a subcommand reply and return the result.
        /// </summary>
        public abstract IPanelReply DecodeReply(byte[] reply);

        /// <summary>
        /// Return a description of this command suitable for logging
        /// </summary>
        public abstract string SessionLogDescription { get; }


        public abstract OperationTypes OperationType { get; }


        public abstract string OperationTypeName { get; }

        protected OperationBase(IConnection connection, IFirmwareDriver firmwareDriver, ISessionLog sessionLog)
        {
            // The as cast yields null when the connection is not an IOneStepConnection; the send
            // in Execute then throws, and the final catch returns that as a
            // PanelOperationFailedReply.
            Connection = connection as IOneStepConnection;
            FirmwareDriver = firmwareDriver;
            SessionLog = sessionLog;
        }

        public IPanelReply Execute()
        {
            try
            {
                var startTime = DateTime.Now;
                var bSubCmd = GetCommand();
                SessionLog.LogSend(bSubCmd, SessionLogDescription);
                byte[] replyBuffer;
                // The check matches exact runtime types, so only these two classes use
                // ClearSendAndReceive; a class derived from either of them takes the
                // SendAndReceive branch.
                if (GetType() == typeof (WhatAreYouOperation) || GetType() == typeof (FeatureBitOperation))
                {
                    replyBuffer = Connection.ClearSendAndReceive(bSubCmd, SessionLogDescription);
                }
                else
                {
                    replyBuffer = Connection.SendAndReceive(bSubCmd, SessionLogDescription);
                }
                // Index 2 holds the response type, so a reply needs at least three bytes: a length
                // of 3 gives 2 > 2, which is false, and the byte is read, while a length of 2 is
                // logged as Invalid. A short reply is still passed on to DecodeReply.
                if (2 > replyBuffer.Length - 1)
                {
                    SessionLog.LogReply(replyBuffer,
                        "{0} Reply ({1})".Fmt(SessionLogDescription, PanelResponseTypes.Invalid));
                }
                else
                {
                    // Enum.ToObject does not validate the value, so a byte with no matching member
                    // is logged as its number.
                    SessionLog.LogReply(replyBuffer,
                        "{0} Reply ({1})".Fmt(SessionLogDescription,
                            (PanelResponseTypes) Enum.ToObject(typeof (PanelResponseTypes), replyBuffer[2])));
                }
                var result = DecodeReply(replyBuffer);
                Logger.Info($"Returning {SessionLogDescription} reply");
                return result;
            }
            catch (UnauthorizedAccessException ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Attempt to execute operation {0} was not authorized".Fmt(OperationTypeName), ex);
                }
                // The catch clauses run from most to least specific, so each recognised failure
                // becomes its own reply type before the general Exception clause is reached.
                return new NotAuthorizedReply {Message = OperationTypeName};
            }
            catch (AuthenticationException ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Attempt to authorize passcode failed", ex);
                }
                return new AuthenticationFailedReply();
            }
            catch (InvalidDataException ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Data Exception during operation {0}".Fmt(OperationTypeName), ex);
                }
                return new PanelOperationFailedReply(this, ex);
            }
            catch (ConnectionTimeoutException ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Lost connection during operation {0}".Fmt(OperationTypeName), ex);
                }
                return new ConnectionLostReply();
            }
            catch (ConfigurationChangedException ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Configuration changed during operation {0}".Fmt(OperationTypeName), ex);
                }
                // A bare throw rethrows with the original stack trace. Unlike the other failures,
                // a configuration change is not turned into a reply, so the caller must handle it.
                throw;
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Exception during operation {0}".Fmt(OperationTypeName), ex);
                }
                return new PanelOperationFailedReply(this, ex);
            }
        }

        /// <summary>
        /// Two distinct instances count as equal when their hash codes match, so equality can only
        /// be as fine-grained as each subclass's GetHashCode.
        /// </summary>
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
            return other.GetHashCode() == GetHashCode();
        }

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
            // This is a type check that also accepts subclasses, so operations of different
            // classes that share a hash code compare as equal.
            if (!(obj is OperationBase))
            {
                return false;
            }
            return Equals((OperationBase) obj);
        }

        public override int GetHashCode()
        {
            // Operations that share an OperationTypeName get the same hash here; subclasses that
            // take parameters mix those into this value.
            return OperationTypeName.GetHashCode();
        }

        public override string ToString()
        {
            return OperationTypeName;
        }
    }
}
