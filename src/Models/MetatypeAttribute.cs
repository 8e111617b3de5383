/*
 * An empty internal attribute type with no data or behaviour of its own.
 */
using System;

namespace WebApi.Models
{
    class MetatypeAttribute : Attribute
    {
    }
}
