using UnityEngine;

public enum ServerResult
{
    /// <summary>
    /// Zero means success, every negative value is an error, and the receipt errors start at -20.
    /// </summary>
    OK = 0,
    ERR_UNKNOWN = -1,
    ERR_NOT_FOUND = -2,
    ERR_TIMEOUT = -3,
    ERR_INVALID_SESSION = -4,
    ERR_INCORRECT_DATA = -5,
    ERR_DB_FAILED = -6,
    ERR_REQUEST_FAILED = -7,
    ERR_INVALID_TOKEN = -8,

    // In-App Purchase Verify
    ERR_INVALID_RECEIPT = -20,
    ERR_RECEIPT_PAID = -21,
}
