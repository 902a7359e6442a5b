/*
 * Turns a Parse SDK exception into two flags a caller can act on: whether the session token is
 * invalid, and whether the failure counts as a server response error. Every listed error code is
 * passed to HandleError, which sets both flags from the code alone. Any code not listed falls to
 * the default branch. The flags are out parameters, so each path assigns both before returning.
 */
using UnityEngine;
using Parse;

// Only logic mapping ErrorCode -> bools errorInvalidSession and errorServerResponse.
public static class ParseErrorHandler {

	/// <summary>
	/// Results by case: InvalidSessionToken gives (true, false). InternalServerError and OtherCause
	/// give (false, true). Every other listed code gives (false, false). An unlisted code gives
	/// (false, true) through the default branch. Code is read from e first, so a null e throws
	/// before any flag is set.
	/// </summary>
	public static void HandleParseError (ParseException e, out bool errorInvalidSession, out bool errorServerResponse) {
		switch (e.Code) {
		// OtherCause and InternalServerError are the only two codes that HandleError reports as
		// server errors.
		case ParseException.ErrorCode.OtherCause:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InternalServerError:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;

		// The connection, query, object and data validation codes from here on all reach
		// HandleError, and most of them come out with both flags false.
		case ParseException.ErrorCode.ConnectionFailed:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.ObjectNotFound:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidQuery:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidClassName:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.MissingObjectId:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidKeyName:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidPointer:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidJSON:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.CommandUnavailable:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.NotInitialized:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.IncorrectType:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidChannelName:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.PushMisconfigured:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.ObjectTooLarge:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.OperationForbidden:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.CacheMiss:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidNestedKey:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidFileName:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidACL:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		// Timeout reaches HandleError like the rest. Because it is neither OtherCause nor
		// InternalServerError, it does not count as a server error here.
		case ParseException.ErrorCode.Timeout:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidEmailAddress:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.DuplicateValue:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidRoleName:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.ExceededQuota:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.ScriptFailed:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.ValidationFailed:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.FileDeleteFailed:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.RequestLimitExceeded:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidEventName:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;

		// These account and credential codes set neither flag.
		case ParseException.ErrorCode.UsernameMissing: 
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.PasswordMissing:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;

		// Taken-username and taken-email codes leave both flags false, so the caller sees neither
		// a session error nor a server error.
		case ParseException.ErrorCode.UsernameTaken:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.EmailTaken:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;

		case ParseException.ErrorCode.EmailMissing: 
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.EmailNotFound:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;

		// SessionMissing is not InvalidSessionToken, so it leaves errorInvalidSession false.
		case ParseException.ErrorCode.SessionMissing:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.MustCreateUserThroughSignup:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.AccountAlreadyLinked:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		// This is the only code for which errorInvalidSession becomes true.
		case ParseException.ErrorCode.InvalidSessionToken:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;

		case ParseException.ErrorCode.LinkedIdMissing:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.InvalidLinkedSession:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;
		case ParseException.ErrorCode.UnsupportedService:
			HandleError (e.Code, out errorInvalidSession, out errorServerResponse); break;

		// Codes not named in the switch are treated as server errors, so a new or unexpected code
		// still raises errorServerResponse.
		default:
			errorInvalidSession = false; errorServerResponse = true; break;
		}
	}

	/// <summary>
	/// Sets both flags by direct comparison, so the result depends only on the code. For example,
	/// Timeout matches neither check and yields false, false.
	/// </summary>
	private static void HandleError (ParseException.ErrorCode code, out bool errorInvalidSession, out bool errorServerResponse) {
		errorInvalidSession = code == ParseException.ErrorCode.InvalidSessionToken;
		// Only these two codes set this flag. ConnectionFailed, for example, leaves it false even
		// though it is a network failure.
		errorServerResponse = code == ParseException.ErrorCode.InternalServerError || code == ParseException.ErrorCode.OtherCause;
	}
}
