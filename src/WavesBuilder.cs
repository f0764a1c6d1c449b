/*
 * Builds the stats of each enemy wave for one level. The level given to the constructor picks a
 * 25-entry health table, how many waves the level runs and how many enemies each wave holds.
 * CreateWave looks up the base health and the kill price by wave number. It then turns every tenth
 * wave and the level's last wave into slow enemies with more health, and other multiples of four
 * into fast enemies with less. The level never changes after construction, so repeated calls with
 * the same wave number give the same Wave.
 */
using UnityEngine;

public class WavesBuilder : IWavesBuilder
{
    /// <summary>
    /// The level is stored as given with no range check, so a level outside 0 to 40 only shows up
    /// later, as zero base health in CreateWave.
    /// </summary>
    public WavesBuilder(int level)
    {
        _level = level;
    }

    #region IWavesBuilder implementation

    /// <summary>
    /// Valid wave numbers run from 1 to 25, since every table holds 25 entries. A wave number of 0,
    /// a negative one or one above 25 throws IndexOutOfRangeException at the price lookup, before
    /// any health is read.
    /// </summary>
    public Wave CreateWave(int waveNumber)
    {
        // The enemy count depends only on the level, so every wave of a level has the same number
        // of enemies.
        int enemiesCount = GetEnemiesCount();
        // Stays 0 when the level matches no case below, because the switch has no default.
        int enemyHealth = 0;

        // Kill price per enemy by wave, shared by all levels; it rises by 3 per wave, so wave 1
        // pays 6 and wave 10 pays 33.
        int[] priceArray = {
            6, 9, 12, 15, 18, 21, 24,
            27, 30, 33, 36, 39, 42, 45,
            48, 51, 54, 57, 60, 63, 66,
            69, 72, 75, 78
        };
        // Wave numbers start at 1, hence the minus one: wave 1 reads index 0.
        int enemyPrice = priceArray[waveNumber - 1];

        // Normal holds unless the wave-type rule after the switch changes it.
        EnemyType enemyType = EnemyType.EnemyNormal;

        // Each case picks only the base health from that level's own table, indexed like the price
        // table; the slow or fast scaling is applied after the switch.
        switch (_level)
        {
        // Level 0 uses no table, so every wave starts from 210; wave 4 is a fast wave and ends at
        // 126.
        case 0:
            enemyHealth = 210;
            break;
        // Level 1 runs 10 waves of 5 enemies; wave 3 reads index 2, which is 5, and keeps it
        // because 3 triggers no scaling.
        case 1:
            {
                int[] healthArray = {
                    2, 3, 5, 7, 11, 14, 19,
                    24, 31, 38, 46, 54, 64, 75,
                    87, 100, 113, 129, 145, 162, 181,
                    201, 223, 246, 270
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 2:
            {
                int[] healthArray = {
                    8, 11, 13, 15, 18, 22, 27,
                    33, 39, 46, 55, 64, 74, 85,
                    97, 110, 124, 139, 156, 174, 193,
                    213, 235, 258, 283
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // For level 3, wave 5 reads index 4 and gets 13, with no scaling.
        case 3:
            {
                int[] healthArray = {
                    4, 5, 7, 10, 13, 17, 22,
                    27, 33, 41, 49, 58, 68, 79,
                    91, 104, 118, 134, 150, 168, 187,
                    208, 230, 253, 278
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // Level 4's table matches level 3's for the first eight waves and first differs at wave 9,
        // with 34 against 33.
        case 4:
            {
                int[] healthArray = {
                    4, 5, 7, 10, 13, 17, 22,
                    27, 34, 41, 49, 58, 69, 80,
                    92, 105, 119, 135, 152, 170, 189,
                    210, 232, 256, 281
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // Level 5 is the last level with 5 enemies per wave; wave 4 reads 17 and, as a fast wave,
        // drops to 10 (17 × 0.6 = 10.2).
        case 5:
            {
                int[] healthArray = {
                    10, 12, 14, 17, 20, 24, 29,
                    35, 42, 49, 58, 67, 77, 89,
                    101, 115, 129, 145, 162, 181, 200,
                    221, 244, 268, 294
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // From level 6 on, each wave holds 10 enemies; wave 1 here reads 5.
        case 6:
            {
                int[] healthArray = {
                    5, 8, 13, 20, 29, 39, 52,
                    67, 84, 103, 125, 149, 175, 205,
                    237, 272, 310, 351, 396, 444, 495,
                    550, 609, 671, 738
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // For level 7, wave 10 is both the tenth and the last wave, so it reads 104 and scales to
        // 187 (104 × 1.8 = 187.2).
        case 7:
            {
                int[] healthArray = {
                    5, 9, 14, 20, 29, 40, 53,
                    67, 85, 104, 126, 150, 177, 207,
                    239, 275, 313, 355, 400, 448, 500,
                    556, 615, 678, 745
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 8:
            {
                int[] healthArray = {
                    42, 45, 51, 59, 68, 79, 93,
                    108, 126, 147, 169, 195, 223, 253,
                    287, 323, 363, 405, 452, 501, 554,
                    611, 672, 736, 805
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // Level 9 is the last level that runs 10 waves.
        case 9:
            {
                int[] healthArray = {
                    5, 9, 14, 21, 30, 41, 54,
                    69, 86, 106, 128, 153, 181, 211,
                    244, 280, 320, 362, 408, 457, 510,
                    567, 627, 692, 760
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // Level 10 is the first level with 15 waves, so wave 10 is slow only through the
        // multiple-of-10 test. Wave 12 reads 158 and, as a fast wave, becomes 94.
        case 10:
            {
                int[] healthArray = {
                    8, 12, 17, 24, 33, 44, 57,
                    73, 90, 110, 133, 158, 186, 217,
                    250, 287, 326, 369, 416, 466, 519,
                    576, 637, 703, 772
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 11:
            {
                int[] healthArray = {
                    16, 19, 25, 32, 41, 52, 66,
                    82, 100, 120, 143, 168, 197, 228,
                    262, 299, 339, 383, 430, 480, 534,
                    592, 654, 720, 790
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // For level 12, wave 13 reads index 12, which is 190, and keeps it.
        case 12:
            {
                int[] healthArray = {
                    8, 12, 17, 24, 34, 45, 58,
                    74, 92, 113, 136, 161, 190, 221,
                    255, 293, 333, 377, 424, 475, 530,
                    588, 650, 717, 788
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 13:
            {
                int[] healthArray = {
                    8, 12, 17, 25, 34, 45, 59,
                    75, 93, 114, 137, 163, 192, 223,
                    258, 295, 336, 381, 428, 480, 535,
                    594, 657, 724, 796
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 14:
            {
                int[] healthArray = {
                    8, 12, 18, 25, 34, 46, 60,
                    76, 94, 115, 138, 165, 194, 225,
                    260, 298, 340, 385, 433, 485, 540,
                    600, 664, 731, 804
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // Level 15 opens at 19 for wave 1, above the 8 or 9 that levels 12 to 14 and 16 to 18 open
        // with.
        case 15:
            {
                int[] healthArray = {
                    19, 23, 28, 36, 46, 57, 71,
                    88, 107, 128, 152, 178, 208, 240,
                    276, 314, 356, 402, 451, 503, 560,
                    620, 685, 753, 827
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 16:
            {
                int[] healthArray = {
                    9, 12, 18, 25, 35, 47, 61,
                    77, 96, 117, 141, 168, 197, 230,
                    266, 305, 347, 392, 442, 495, 551,
                    612, 677, 746, 820
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 17:
            {
                int[] healthArray = {
                    9, 12, 18, 26, 35, 47, 61,
                    78, 97, 118, 143, 170, 199, 232,
                    268, 308, 350, 396, 446, 500, 557,
                    618, 684, 754, 828
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 18:
            {
                int[] healthArray = {
                    9, 13, 18, 26, 36, 48, 62,
                    79, 98, 120, 144, 171, 201, 235,
                    271, 311, 354, 400, 451, 505, 563,
                    625, 691, 761, 837
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // Level 19 is the last 15-wave level; its final wave 15 scales 324 to 583 (324 × 1.8 =
        // 583.2).
        case 19:
            {
                int[] healthArray = {
                    49, 54, 60, 69, 79, 92, 107,
                    124, 145, 167, 193, 221, 252, 286,
                    324, 365, 409, 457, 508, 564, 623,
                    686, 754, 826, 903
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // Level 20 is the first 20-wave level; wave 20 is a multiple of both 10 and 4 and takes
        // the slow branch, so 519 becomes 934.
        case 20:
            {
                int[] healthArray = {
                    12, 16, 22, 30, 40, 52, 67,
                    84, 103, 125, 150, 178, 209, 243,
                    280, 321, 365, 412, 464, 519, 578,
                    641, 709, 781, 858
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 21:
            {
                int[] healthArray = {
                    59, 63, 70, 79, 89, 103, 118,
                    136, 157, 180, 206, 235, 267, 302,
                    341, 382, 428, 477, 529, 586, 647,
                    712, 781, 855, 933
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 22:
            {
                int[] healthArray = {
                    12, 16, 22, 30, 40, 53, 68,
                    85, 105, 128, 154, 182, 213, 248,
                    286, 327, 372, 421, 473, 529, 590,
                    654, 723, 797, 875
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 23:
            {
                int[] healthArray = {
                    12, 16, 22, 30, 41, 54, 69,
                    86, 106, 129, 155, 184, 216, 251,
                    289, 331, 376, 425, 478, 535, 596,
                    661, 731, 805, 884
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 24:
            {
                int[] healthArray = {
                    13, 17, 23, 31, 41, 54, 69,
                    87, 107, 131, 157, 186, 218, 253,
                    292, 334, 380, 429, 483, 540, 602,
                    668, 738, 813, 893
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 25:
            {
                int[] healthArray = {
                    13, 17, 23, 31, 42, 55, 70,
                    88, 109, 132, 158, 188, 220, 256,
                    295, 337, 384, 434, 488, 546, 608,
                    674, 746, 821, 902
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 26:
            {
                int[] healthArray = {
                    13, 17, 23, 31, 42, 55, 71,
                    89, 110, 133, 160, 189, 222, 258,
                    298, 341, 387, 438, 492, 551, 614,
                    681, 753, 830, 911
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 27:
            {
                int[] healthArray = {
                    13, 17, 23, 32, 43, 56, 71,
                    90, 111, 135, 161, 191, 224, 261,
                    301, 344, 391, 442, 497, 557, 620,
                    688, 761, 838, 920
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 28:
            {
                int[] healthArray = {
                    68, 73, 80, 89, 101, 115, 132,
                    151, 174, 199, 227, 258, 292, 330,
                    371, 416, 465, 518, 574, 635, 700,
                    770, 845, 924, 1008
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // Level 29 is the last level with 10 enemies per wave.
        case 29:
            {
                int[] healthArray = {
                    13, 17, 24, 32, 43, 57, 73,
                    92, 113, 137, 165, 195, 229, 266,
                    307, 351, 399, 451, 508, 568, 633,
                    702, 776, 855, 939
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // From level 30 on, waves hold 12 enemies.
        case 30:
            {
                int[] healthArray = {
                    13, 18, 26, 36, 50, 66, 85,
                    108, 134, 163, 197, 234, 274, 319,
                    369, 422, 481, 544, 612, 685, 763,
                    847, 937, 1033, 1134
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 31:
            {
                int[] healthArray = {
                    13, 19, 26, 37, 50, 67, 86,
                    109, 135, 165, 199, 236, 277, 323,
                    372, 427, 485, 549, 618, 692, 771,
                    856, 947, 1043, 1146
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 32:
            {
                int[] healthArray = {
                    64, 70, 79, 90, 104, 122, 142,
                    166, 194, 225, 259, 298, 341, 387,
                    439, 494, 555, 620, 690, 766, 847,
                    934, 1027, 1125, 1230
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 33:
            {
                int[] healthArray = {
                    14, 19, 27, 38, 51, 68, 88,
                    111, 138, 168, 203, 241, 283, 329,
                    380, 435, 495, 560, 630, 706, 787,
                    873, 966, 1064, 1169
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // Level 34 is the last level with 12 enemies per wave.
        case 34:
            {
                int[] healthArray = {
                    14, 19, 27, 38, 52, 69, 89,
                    112, 139, 170, 205, 243, 286, 332,
                    384, 440, 500, 566, 637, 713, 795,
                    882, 975, 1075, 1181
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // From level 35 on, waves hold 15 enemies; wave 16 here reads 584 and, as a fast wave,
        // drops to 350 (584 × 0.6 = 350.4).
        case 35:
            {
                int[] healthArray = {
                    15, 22, 32, 47, 65, 88, 115,
                    146, 183, 224, 270, 321, 378, 441,
                    509, 584, 665, 753, 848, 950, 1059,
                    1176, 1301, 1434, 1576
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 36:
            {
                int[] healthArray = {
                    46, 53, 64, 78, 96, 119, 145,
                    175, 210, 250, 294, 344, 399, 459,
                    525, 597, 675, 759, 850, 947, 1052,
                    1164, 1284, 1412, 1547
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 37:
            {
                int[] healthArray = {
                    14, 21, 31, 45, 63, 85, 111,
                    141, 176, 215, 259, 309, 364, 424,
                    490, 562, 640, 725, 816, 914, 1019,
                    1131, 1252, 1380, 1516
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        case 38:
            {
                int[] healthArray = {
                    14, 21, 32, 46, 64, 86, 112,
                    142, 177, 217, 262, 312, 367, 428,
                    495, 568, 646, 732, 824, 923, 1029,
                    1143, 1264, 1394, 1532
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // Level 39 is the last 20-wave level.
        case 39:
            {
                int[] healthArray = {
                    15, 21, 32, 46, 64, 86, 113,
                    144, 179, 219, 265, 315, 371, 433,
                    500, 573, 653, 739, 832, 932, 1040,
                    1154, 1277, 1408, 1547
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        // Level 40 is the only listed level with 25 waves, and so the only case that reaches a
        // table's 25th entry. Wave 24 reads 1543 and, as a fast wave, drops to 925.
        case 40:
            {
                int[] healthArray = {
                    100, 108, 120, 136, 156, 179, 207,
                    240, 277, 319, 367, 419, 477, 541,
                    610, 686, 768, 857, 953, 1055, 1166,
                    1283, 1409, 1543, 1685
                };
                enemyHealth = healthArray[waveNumber - 1];
            }
            break;
        }

        // The slow test runs first, so a wave that is a multiple of both 10 and 4, such as wave
        // 20, becomes slow. The last-wave test makes every level end on a slow wave, even when its
        // length, such as 15, is not a multiple of 10.
        if (waveNumber % 10 == 0 || waveNumber == GetMaxWave()) {
            enemyType = EnemyType.EnemySlow;
            // The cast truncates: level 1 wave 10 has a base of 38, and 38 × 1.8 = 68.4 gives 68.
            enemyHealth = (int) (enemyHealth * 1.8f);
        } else if (waveNumber % 4 == 0) {
            // Fast waves are multiples of 4 that are neither a multiple of 10 nor the last wave,
            // such as 4, 8, 12 and 16.
            enemyType = EnemyType.EnemyFast;
            // This also truncates: level 1 wave 8 has a base of 24, and 24 × 0.6 = 14.4 gives 14.
            enemyHealth = (int) (enemyHealth * 0.6f);
        }

        // Every returned wave has the boss flag set, whatever its number or type.
        return new Wave {
                   enemiesCount = enemiesCount,
                   enemyHealth = enemyHealth,
                   enemyType = enemyType,
                   enemyPrice = enemyPrice,
                   number = waveNumber,
                   shouldSpawnBoss = true
        };
    }

    /// <summary>
    /// The wave count depends only on the level range: levels 0 to 9 run 10 waves, 10 to 19 run 15,
    /// 20 to 39 run 20, and any higher level runs 25. Negative levels fall into the first range.
    /// CreateWave calls this method to spot the final wave.
    /// </summary>
    public int GetMaxWave()
    {
        if (_level <= 9)
            return 10;
        else if (_level <= 19)
            return 15;
        else if (_level <= 39)
            return 20;

        // 25 equals the table length, so the last wave of level 40 reads the final entry of its
        // table.
        return 25;
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Enemies per wave by level: 5 or below gives 5, 6 to 29 gives 10, 30 to 34 gives 12, and 35
    /// or above gives 15. The bounds are checked from the lowest up, so each later return only sees
    /// levels above the previous bound.
    /// </summary>
    private int GetEnemiesCount()
    {
        if (_level <= 5)
            return 5;

        if (_level <= 29) {
            return 10;
        } else if (_level <= 34) {
            return 12;
        }

        return 15;
    }

    #endregion

    #region Private members

    /// <summary>
    /// Set once by the constructor and read by all three methods to pick the health table, the wave
    /// count and the enemy count.
    /// </summary>
    private int _level;

    #endregion
}
