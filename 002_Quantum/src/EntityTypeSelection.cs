/*
 * Stores an EntityTypes choice as its name in StringValue and parses it on the first read of
 * SelectedType, caching the result so later reads skip parsing.
 */
using System;

namespace Quantum
{
    [Serializable]
    public struct EntityTypeSelection
    {
        private Nullable<EntityTypes> _cached;
        public string StringValue;

        public EntityTypes SelectedType
        {
            get
            {
                if (_cached == null)
                {
                    try
                    {
                        _cached = (EntityTypes)Enum.Parse(typeof(EntityTypes), StringValue);
                    }
                    catch
                    {
                        // A null or unknown name falls back to None instead of throwing.
                        _cached = EntityTypes.None;
                    }
                }

                return (EntityTypes)_cached;
            }
        }

        public static implicit operator EntityTypes(EntityTypeSelection selection)
        {
            return selection.SelectedType;
        }
    }
}
