/*
 * An entity set up with a gathering id and a spawn group. It raises OnGathered with a spawn group
 * and an int.
 */
using System;
using CyveVik.Activities.Modules.Gathering.Model.Data;

namespace CyveVik.Activities.Modules.Gathering.Entities
{
    public interface IGatheringEntity
    {
        event Action<SpawnGroup, int> OnGathered;

        void InitWith(int gatheringId, SpawnGroup spawnGroup);
    }
}
