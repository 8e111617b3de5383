using Microsoft.AspNet.Identity.EntityFramework;
using System;

namespace WebApi.Models
{
    class MetatypeAttribute : Attribute
    {
    }
}
