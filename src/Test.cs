/*
 * Unity component holding two offline tools, one for balancing and one for seeding data. The first
 * estimates hit chances by sampling the AttackHit formula many times for pairs of hero levels,
 * with and without attack rating or evasion bonuses, and logs each percentage. The second, run
 * from Start, builds SQL insert statements for a hundred sample heroes and writes the script to a
 * text file under the project's data path. That script holds user rows, hero rows that each carry
 * a freshly forged and serialized equipment set, and leaderboard rows with randomized numbers.
 * Both tools read game data through DatabaseSystem.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class Test : MonoBehaviour {

    /// <summary>
    /// Runs a series of Monte Carlo blocks. Each block resets hitCount, sets both levels, counts
    /// hits over sampleCount calls to AttackHit, and logs the hits as a percentage with two
    /// decimals. Attack rating and evasion are read from the hero objects after the levels change.
    /// </summary>
    private void TestAttackRating () {
        int sampleCount = 100000;
        int hitCount = 0;

        // Hero 1 is the attacker. The defender is a separate HeroData filled from it through
        // CopyDataFrom, so the blocks can set the two levels independently.
        HeroData attacker = DatabaseSystem.Get<HeroDatabase>().GetHero(1);
        attacker.level = 1;

        HeroData defender = new HeroData();
        defender.CopyDataFrom(attacker);
        defender.level = 1;

        {
            // With equal levels the level factor in AttackHit works out to exactly one, so this
            // block measures attack rating against evasion alone.
            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            // Percentage = hitCount * 100 / sampleCount; for example, 82,400 hits out of 100,000
            // prints 82.40.
            Debug.LogFormat("Level 1 vs Level 1, no bonus : {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        // hitCount must be reset before every block; otherwise the next percentage would also
        // count earlier hits.
        hitCount = 0;
        {
            attacker.level = 10;
            defender.level = 10;

            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 10 vs Level 10, no bonus : {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        hitCount = 0;
        {
            attacker.level = 5;
            defender.level = 10;

            // Attacker at half the defender's level: its rating is scaled by 2*5/15, about 0.67,
            // before evasion is subtracted.
            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 5 vs Level 10, no bonus : {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        hitCount = 0;
        {
            attacker.level = 10;
            defender.level = 5;

            // Higher attacker level: the factor 2*10/15, about 1.33, raises the effective rating.
            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 10 vs Level 5, no bonus : {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        // bonus reaches the formula only in blocks that pass AttackRating + bonus.
        int bonus = 500;
        hitCount = 0;
        {
            attacker.level = 5;
            defender.level = 10;

            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating + bonus,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 5 vs Level 10, +500 AR : {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        hitCount = 0;
        {
            attacker.level = 50;
            defender.level = 50;

            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 50 vs Level 50, no bonus : {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        hitCount = 0;
        {
            attacker.level = 45;
            defender.level = 50;

            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 45 vs Level 50, no bonus : {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        hitCount = 0;
        {
            attacker.level = 50;
            defender.level = 45;

            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 50 vs Level 45, no bonus : {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        hitCount = 0;
        {
            attacker.level = 75;
            defender.level = 75;

            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 75 vs Level 75, no bonus : {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        hitCount = 0;
        {
            attacker.level = 45;
            defender.level = 50;
            // evasionBonus is added to the defender's evasion; 400 extra evasion lowers the raw
            // hit rate by 400/2800, about 0.14, before clamping.
            int evasionBonus = 400;

            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating,
                    defender.level, defender.Evasion + evasionBonus
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 75 vs Level 75, EVA + 400 {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        hitCount = 0;
        {
            attacker.level = 50;
            defender.level = 99;
            // At level 50 against 99, the factor 100/149, about 0.67, scales the whole boosted
            // rating, so the extra 2000 adds about 1342 effective rating, or about 0.48 raw hit
            // rate.
            bonus = 2000;

            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating + bonus,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 50 vs Level 99, AR + 2000 {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        hitCount = 0;
        {
            attacker.level = 50;
            defender.level = 99;
            bonus = 2000;

            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 50 vs Level 99, no bonus {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }
        
        hitCount = 0;
        {
            // Level 99 against 50 gives the factor 198/149, about 1.33.
            attacker.level = 99;
            defender.level = 50;

            for (int i = 0; i < sampleCount; ++i) {
                if (AttackHit(
                    attacker.level, attacker.AttackRating,
                    defender.level, defender.Evasion
                    )) {
                    hitCount++;
                }
            }

            Debug.LogFormat("Level 99 vs Level 50, no bonus : {0:F2}% hit", hitCount * 100.0f / sampleCount);
        }

        
    }
    
    /// <summary>
    /// Returns whether one attack lands. The rating is scaled by 2*alvl/(alvl+dlvl), evasion is
    /// subtracted, the difference is divided by 2800 and 0.8 is added, so equal effective rating
    /// and evasion give an 80% base chance before clamping.
    /// </summary>
    private bool AttackHit(int alvl, int aar, int dlvl, int deva) {
        // Example: aar 1000 at level 5 against deva 600 at level 10 gives 1000*2*5/15 ≈ 666.7,
        // minus 600 = 66.7, /2800 ≈ 0.024, +0.8 ≈ 0.824. The product starts in float, so dividing
        // by the level sum is not integer division.
        float hitRate = (((aar * 2.0f * alvl) / (alvl + dlvl)) - deva) * (1.0f / 2800) + 0.8f;

        //hit rate range 0.05 ~ 0.95
        hitRate = hitRate > 0.95f ? 0.95f : hitRate < 0.05f ? 0.05f : hitRate;

        // A float draw between 0 and 1 hits when it is below the clamped rate, so the 0.05 to 0.95
        // range becomes the chance to hit.
        return Random.Range(0.0f, 1.0f) < hitRate;
    }

    /// <summary>
    /// Unity calls Start once, before the enabled component's first update; only SampleHero runs
    /// from it.
    /// </summary>
    void Start () {
        SampleHero();
    }

    /// <summary>
    /// Builds a three-statement SQL script for heroCount sample heroes. The hero and leaderboard
    /// rows find their uid through a subselect on uname, so the dbuser insert has to come first in
    /// the script.
    /// </summary>
    private void SampleHero() {

        {
            int heroCount = 100;
            int minAddMercenary = 15;
            int maxAddMercenary = 70;

            StringBuilder builder = new StringBuilder();

            GameInventory inventory = new GameInventory();
            ItemGenerator generator = DatabaseSystem.Get<RewardDatabase>().ItemGenerator;
            InventorySerializer ser = NetworkSystem.InventorySerializer;

            int heroLevel = 0;
            int mercenaryLevel = 0;
            int mercenaryPower = 0;
            int mercenaryFunded = 0;
            int gratuityGenerated = 0;

            // dbuser
            builder.Append("insert into dbuser(uname,upass) values");
            // Each statement is one multi-row insert: a comma goes before every row after the
            // first, and a semicolon closes the statement.
            for (int i = 0; i < heroCount; ++i) {
                if (i > 0) builder.Append(",");
                builder.AppendFormat(" ('hero_{0}','{1}')", i, "123");
            }
            builder.AppendLine(";");

            // dbhero
            builder.Append("insert into dbhero (uid,hupdate,hname,hlvl,hinventory) values");
            for (int i = 0; i < heroCount; ++i) {
                // Level rises linearly with the index and is truncated: i=0 gives 10, i=50 gives
                // 40, and i=99 gives 69.4, stored as 69. Equipment is forged at that level plus
                // 15.
                heroLevel = (int)(10.0f + 0.6f * i);
                mercenaryLevel = heroLevel + 15;

                // One inventory object is reused, and all eight slots are overwritten on each
                // pass, so no equipment carries over between heroes. Both rings are forged
                // separately with first argument 6 and the same level.
                inventory.weapon = generator.ForgeItemFromMonster(1, mercenaryLevel, 0);
                inventory.shield = generator.ForgeItemFromMonster(2, mercenaryLevel, 0);
                inventory.head = generator.ForgeItemFromMonster(3, mercenaryLevel, 0);
                inventory.armor = generator.ForgeItemFromMonster(4, mercenaryLevel, 0);
                inventory.amulet = generator.ForgeItemFromMonster(5, mercenaryLevel, 0);
                inventory.leftRing = generator.ForgeItemFromMonster(6, mercenaryLevel, 0);
                inventory.rightRing = generator.ForgeItemFromMonster(6, mercenaryLevel, 0);
                inventory.charm = generator.ForgeItemFromMonster(7, mercenaryLevel, 0);

                string inv = ser.SerializeInventory(inventory);
                // Doubling single quotes lets the serialized text sit inside the quoted SQL
                // literal below; a null result is formatted as empty, giving ''.
                if (inv != null) inv = inv.Replace("'", "''");

                if (i > 0) builder.Append(",");
                // NOW() is left in the text for the database to evaluate when the script runs.
                builder.AppendFormat(" ((select uid from dbuser where uname = 'hero_{0}'),NOW(),'hero_{0}',{1},'{2}')",
                    i, heroLevel, inv);
            }
            builder.AppendLine(";");

            builder.Append("insert into dbleaderboard (uid,win,total,mmr,lastmatch) values");
            for (int i = 0; i < heroCount; ++i) {
                // heroLevel is recomputed with the same formula, so leaderboard row i matches
                // hero_i's level.
                heroLevel = (int)(10.0f + 0.6f * i);
                // Power is a random float between 14 and 18 times (level - 1), truncated; at level
                // 10 it falls within 126..162.
                mercenaryPower = (int)Random.Range((heroLevel - 1) * 14.0f, (heroLevel - 1) * 18.0f);
                // Integer division: a power of 144 gives 144/6 = 24.
                mercenaryFunded = mercenaryPower / 6;
                // The int overload of Random.Range excludes 16, so the divisor is 9 to 15; for
                // example, 144/12 = 12. Because the divisor is at least 9, this value never
                // exceeds mercenaryFunded.
                gratuityGenerated = mercenaryPower / Random.Range(9, 16);

                if (i > 0) builder.Append(",");
                // The row stores gratuity as win, funded as total and power as mmr.
                builder.AppendFormat(" ((select uid from dbuser where uname = 'hero_{0}'),{1},{2},{3},NOW())",
                    i, gratuityGenerated, mercenaryFunded, mercenaryPower);
            }
            builder.AppendLine(";");

            // WriteAllText replaces any existing query.txt under Application.dataPath; the full
            // path is then logged.
            System.IO.File.WriteAllText(UnityEngine.Application.dataPath + "/query.txt", builder.ToString());

            Debug.Log(UnityEngine.Application.dataPath + "/query.txt");
        }
    }
}
