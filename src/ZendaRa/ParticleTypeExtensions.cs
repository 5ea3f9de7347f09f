/*
 * Builds an int-to-name table for ParticleType once, so AsString needs no per-call reflection. A
 * duplicate enum value makes the static constructor throw, and AsString throws
 * KeyNotFoundException for a value that is not defined.
 */
using System;
using System.Collections.Generic;

namespace ZendaRa
{
    public static class ParticleTypeExtensions
    {
        static Dictionary<int, string> particleTypesAsStrings = null;

        static ParticleTypeExtensions ()
        {
            particleTypesAsStrings = new Dictionary<int, string> ();
            foreach (ParticleType value in Enum.GetValues(typeof(ParticleType)))
                particleTypesAsStrings.Add ((int)value, Enum.GetName (typeof(ParticleType), value));
        }

        public static string AsString (this ParticleType type)
        {
            return particleTypesAsStrings [(int)type];
        }
    }
}
