/*
 * Wraps a list of Version_Data entries under a versions property for JSON binding.
 */
using System;
using System.Collections.Generic;

namespace TelviRa.Model.Api.v2.Model.Version
{
    public class Versions
    {
        public List<Version_Data> versions { get; set; }
    }
}
