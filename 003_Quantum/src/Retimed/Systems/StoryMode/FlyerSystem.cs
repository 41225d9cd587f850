using Photon.Deterministic;

namespace Quantum.Retimed.Systems.StoryMode
{
    public class FlyerSystem : SystemBase
    {
        /// <summary>
        /// Random point inside the level's play area.
        /// </summary>
        public static FPVector2 GetRandomPointInsideMap(Frame f)
        {
            var level = (LevelData)(AssetObject)f.Map.UserAsset;
            return level.PlayArea.RandomPoint(f);
        }

        /// <summary>
        /// Nearest player not in a death state within radius, or null. Ties keep the first player
        /// found, since equal distances are skipped.
        /// </summary>
        private unsafe Player* GetActivePlayerInRange(Frame f, FPVector2 center, FP radius)
        {
            PlayerIterator playerIterator = f.GetAllPlayers(false);
            Player* target = null;
            FP targetDistance = FP.MaxValue;
            while (playerIterator.Next())
            {
                Player* player = playerIterator.Current;
                if (player->PlayerDeath.State != DeathState.Alive)
                    continue;

                FP distance = FPVector2.Distance(center, player->Transform2D.Position);
                if (distance > radius || distance >= targetDistance)
                    continue;

                targetDistance = distance;
                target = player;
            }

            return target;
        }
    }
}
