/*
 * Exception type that carries no message or data beyond its type.
 */
using System;

namespace Jalvifen.Database
{
    public class StoragePermissionNotAcceptedException : Exception
    {
        public StoragePermissionNotAcceptedException() {}
    }
}
