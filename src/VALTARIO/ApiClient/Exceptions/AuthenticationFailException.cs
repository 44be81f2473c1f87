/*
 * Signals failed authentication; adds no members beyond the base Exception.
 */
using System;

namespace VALTARIO.ApiClient.Exceptions
{
    public class AuthenticationFailException : System.Exception
    {
    }
}
