/*
 * Wraps a single Names value; it is marked obsolete without making its use a build error.
 */
using BriraLio.Data.Database.Local.Enums;
using System;

namespace BriraLio.Domain.Models
{
    [Obsolete("Not used for now!", false)]
    public sealed class LogonField
    {
        public Names Name { get; set; }
    }
}
