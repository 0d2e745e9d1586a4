namespace System.Native
{
	// Defined in WinError.h

	/// <summary>
	/// The ERROR enumeration contains error code numbers that indicate why a Shell function
	/// has failed.
	/// </summary>
	internal enum ERROR : int
	{
		/// <summary>
		/// The operation completed successfully.
		/// </summary>
		SUCCESS				= 0,
		/// <summary>
		/// Indicates an incorrect function call.
		/// </summary>
		INVALID_FUNCTION		= 1,
		/// <summary>
		/// The system cannot find the file specified.
		/// </summary>
		FILE_NOT_FOUND			= 2,
		/// <summary>
		/// The system cannot find the path specified.
		/// </summary>
		PATH_NOT_FOUND			= 3,
		/// <summary>
		/// Access is denied.
		/// </summary>
		ACCESS_DENIED			= 5,
		/// <summary>
		/// The handle passed to the function is not valid.  The file may have been opened
		/// with incompatible options when the handle was created.
		/// </summary>
		INVALID_HANDLE			= 6,
		/// <summary>
		/// There is not enough memory to complete the operation.
		/// </summary>
		NOT_ENOUGH_MEMORY		= 8,
		/// <summary>
		/// The data is invalid.
		/// </summary>
		INVALID_DATA			= 13,
		/// <summary>
		/// The system cannot find the drive specified.
		/// </summary>
		INVALID_DRIVE			= 15,
		/// <summary>
		/// There are no more files in the matching search operation.
		/// </summary>
		NO_MORE_FILES			= 18,
		/// <summary>
		/// The device is not ready.
		/// </summary>
		NOT_READY				= 21,
		/// <summary>
		/// The length of the command is bad in the request.
		/// </summary>
		BAD_LENGTH				= 24,
		/// <summary>
		/// A sharing violation occurred while trying to access the file.
		/// </summary>
		SHARING_VIOLATION		= 32,
		/// <summary>
		/// The function is not supported in the operating system or version installed.  On Microsoft
		/// Windows NT, the function is not supported on the platform specified by the
		/// file being manipulated.  On Windows 95, the function is not
		/// supported on this file system.  On Windows NT or Windows 95, this value indicates a
		/// function that is implemented in the system and installable IFS layers but
		/// not in the redirectors.
		/// </summary>
		NOT_SUPPORTED			= 50,
		/// <summary>
		/// The file exists
		/// </summary>
		FILE_EXISTS				= 80,
		/// <summary>
		/// The parameter is incorrect.
		/// </summary>
		INVALID_PARAMETER		= 87,
		/// <summary>
		/// The pipe has been ended.
		/// </summary>
		BROKEN_PIPE				= 109,
		/// <summary>
		/// The request is not supported.
		/// </summary>
		CALL_NOT_IMPLEMENTED	= 120,
		/// <summary>
		/// The data area passed to a system call is too small.
		/// </summary>
		INSUFFICIENT_BUFFER		= 122,
		/// <summary>
		/// The filename, directory name, or volume label syntax is incorrect.
		/// </summary>
		INVALID_NAME			= 123,
		/// <summary>
		/// The specified path is invalid.
		/// </summary>
		BAD_PATHNAME			= 161,
		/// <summary>
		/// Cannot create a file when that file already exists.
		/// </summary>
		ALREADY_EXISTS			= 183,
		/// <summary>
		/// The specified environment variable was not found.
		/// </summary>
		ENVVAR_NOT_FOUND		= 203,
		/// <summary>
		/// The filename or extension is too long.
		/// </summary>
		FILENAME_EXCED_RANGE	= 206,
		/// <summary>
		/// The pipe is being closed.
		/// </summary>
		NO_DATA					= 232,
		/// <summary>
		/// No process is on the other end of the pipe.
		/// </summary>
		PIPE_NOT_CONNECTED		= 233,
		/// <summary>
		/// More data is available.
		/// </summary>
		MORE_DATA				= 234,
		/// <summary>
		/// The directory name is invalid.
		/// </summary>
		DIRECTORY				= 267,
		/// <summary>
		/// The I/O operation has been aborted because of either a thread exit or an application request.
		/// </summary>
		OPERATION_ABORTED		= 995,
		/// <summary>
		/// The requested item was not found.
		/// </summary>
		NOT_FOUND				= 1168,
		/// <summary>
		/// No token.
		/// </summary>
		NO_TOKEN				= 1008,
		/// <summary>
		/// A dynamic link library (DLL) initialization routine failed.
		/// </summary>
		DLL_INIT_FAILED			= 1114,
		/// <summary>
		/// The SID is not a valid user, group or domain SID.
		/// </summary>
		NON_ACCOUNT_SID			= 1257,
		/// <summary>
		/// Not all privileges referenced are assigned to the caller.
		/// </summary>
		NOT_ALL_ASSIGNED		= 1300,
		/// <summary>
		/// The revision level is unknown.
		/// </summary>
		UNKNOWN_REVISION		= 1305,
		/// <summary>
		/// The owner SID is not valid.
		/// </summary>
		INVALID_OWNER			= 1307,
		/// <summary>
		/// The primary group SID is not valid.
		/// </summary>
		INVALID_PRIMARY_GROUP	= 1308,
		/// <summary>
		/// The privilege does not exist.
		/// </summary>
		NO_SUCH_PRIVILEGE		= 1313,
		/// <summary>
		/// The client does not hold the requested privilege.
		/// </summary>
		PRIVILEGE_NOT_HELD		= 1314,
		/// <summary>
		/// No account name could be found for the SID.
		/// </summary>
		NONE_MAPPED				= 1332,
		/// <summary>
		/// The ACL structure is invalid.
		/// </summary>
		INVALID_ACL				= 1336,
		/// <summary>
		/// The SID is invalid.
		/// </summary>
		INVALID_SID				= 1337,
		/// <summary>
		/// The security descriptor structure is invalid.
		/// </summary>
		INVALID_SECURITY_DESCR	= 1338,
		/// <summary>
		/// The type of the specified impersonation level is invalid.
		/// </summary>
		BAD_IMPERSONATION_LEVEL	= 1346,
		/// <summary>
		/// The anonymous level security token could not be opened.
		/// </summary>
		CANT_OPEN_ANONYMOUS		= 1347,
		/// <summary>
		/// The object has no associated security information for the specified type.
		/// </summary>
		NO_SECURITY_ON_OBJECT	= 1350,
		/// <summary>
		/// The trust relationship between the primary domain and the trusted domain failed.
		/// </summary>
		TRUSTED_RELATIONSHIP_FAILURE = 1789
	}
}
