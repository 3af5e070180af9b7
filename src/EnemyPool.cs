/*
 * Builds and holds pooled enemies in two lists, regular and commander, and pairs each enemy with a
 * health-gauge Image placed under hpCanvas. The creation methods instantiate enemies inactive,
 * wire them to gunLocker, skilleZip and their gauge, and raise obj_size or objCommander_size. The
 * Pop methods hand out the first inactive entry. ClearCheck and KilledEnemy count active versus
 * inactive entries up to those size counters. Awake has to create the lists before any creation
 * call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyPool : MonoBehaviour
{
    [SerializeField] GunLocker gunLocker;
    [SerializeField] SkilleZip skilleZip;

    List<Image> hp_case;
    [SerializeField] Image obj_hp;

    [SerializeField] Transform hpCanvas;

    List<Enemy> enemy_case;
    [SerializeField] Enemy[] obj_enemy;

    List<Enemy> enemyCommander_case;
    [SerializeField] Enemy[] obj_enemyCommander;

    [SerializeField] int obj_size;
    [SerializeField] int objCommander_size;

    [SerializeField] ShowBossHp showBoss;
    [SerializeField] Image showHp;

    void Awake()
    {
        hp_case = new List<Image>();
        enemy_case = new List<Enemy>();
        enemyCommander_case = new List<Enemy>();
    }

    /// <summary>
    /// Disables the Enemy component on every pooled enemy of both kinds and leaves each game
    /// object's active state untouched.
    /// </summary>
    public void ScriptOff()
    {
        for(int i = 0; i< enemy_case.Count; i++)
        {
            enemy_case[i].enabled = false;
        }

        for (int i = 0; i < enemyCommander_case.Count; i++)
        {
            enemyCommander_case[i].enabled = false;
        }
    }

    // 일반적은인 몬스터 생성.
    public void Enemy_CreateM(int amount_M)
    {
        obj_size += amount_M;

        for (int i = 0; i < amount_M; i++)
        {
            Image obj_Image = Instantiate(obj_hp);
            
            // With int arguments, Random.Range excludes the upper bound, so rand is 0 to 5 and is
            // used as an index into obj_enemy.
            int rand = UnityEngine.Random.Range(0, 6);

            Enemy obj = Instantiate(obj_enemy[rand]);
            obj.SetAttackElement(gunLocker, skilleZip);
            obj.SetGaugeImage(obj_Image.transform);
            
            // The gauge and the enemy are both hidden and parented here, before any Pop hands the
            // enemy out.
            Push_Hp(obj_Image);
            Push_Enemy(obj);

            enemyCount++;
        }
    }
    // 일반적은인 몬스터 생성.
    public void Enemy_CreateM(int amount_M, int type)
    {
        // obj_size grows with every creation so that the loops in ClearCheck and KilledEnemy cover
        // the new entries.
        obj_size += amount_M;

        for (int i = 0; i < amount_M; i++)
        {
            Image obj_Image = Instantiate(obj_hp);

            Enemy obj = Instantiate(obj_enemy[type]);
            obj.SetAttackElement(gunLocker, skilleZip);
            obj.SetGaugeImage(obj_Image.transform);

            Push_Hp(obj_Image);
            Push_Enemy(obj);

            enemyCount++;
        }
    }
    int enemyCount;
    // 손상될 몬스터 생성.
    public void Enemy_CreateC(int amount_C, int[] randArrC)
    {
        // Negative entries in randArrC are skipped, so only non-negative ones create a commander
        // and raise objCommander_size. For example, {2, -1, 6} with amount_C 3 creates two
        // commanders. amount_C must not exceed the length of randArrC.
        for (int i = 0; i < amount_C; i++)
        {
            if (randArrC[i] > -1)
            {
                objCommander_size++;
                Image obj_Image = Instantiate(obj_hp);

                Enemy obj = Instantiate(obj_enemyCommander[randArrC[i]]);
                obj.SetAttackElement(gunLocker, skilleZip);
                obj.SetGaugeImage(obj_Image.transform);

                // A commander of type 6 is also linked to the boss HP display through SetShowBoss,
                // using showBoss, 10 and showHp.
                if (randArrC[i] == 6)
                {
                    obj.SetShowBoss(showBoss, 10, showHp);
                }

                Push_Hp(obj_Image);
                Push_EnemyCommander(obj);

                enemyCount++;
            }
        }
    }
    int count;
    /// <summary>
    /// Returns true when no pooled enemy of either kind is active in the hierarchy, which also
    /// holds when both pools are empty.
    /// </summary>
    public bool ClearCheck()
    {
        count = 0;
        for (int i = 0; i < obj_size; i++)
        {
            if (enemy_case[i].gameObject.activeInHierarchy == true)
            {
                count++;
            }
        }

        for (int i = 0; i < objCommander_size; i++)
        {
            if (enemyCommander_case[i].gameObject.activeInHierarchy == true)
            {
                count++;
            }
        }

        if(count == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
   

    /// <summary>
    /// Counts inactive entries. Pushed enemies start inactive, so entries that were never popped
    /// count as well: with 5 created and 2 active, the result is 3.
    /// </summary>
    public int KilledEnemy()
    {
        count = 0;
        for(int i = 0; i<obj_size; i++)
        {
            if(enemy_case[i].gameObject.activeInHierarchy == false)
            {
                count++;
            }
        }

        for (int i = 0; i < objCommander_size; i++)
        {
            if (enemyCommander_case[i].gameObject.activeInHierarchy == false)
            {
                count ++;
            }
        }

        return count;
    }

    // 일반 몬스터 배열에 넣는 메소드
    public void Push_Enemy(Enemy _obj)
    {
        _obj.gameObject.SetActive(false);

        _obj.transform.SetParent(transform);

        enemy_case.Add(_obj);
    }
    // 손상 몬스터 배열에 넣는 메소드
    public void Push_EnemyCommander(Enemy _obj)
    {
        _obj.gameObject.SetActive(false);

        _obj.transform.SetParent(transform);

        enemyCommander_case.Add(_obj);
    }
    // 체력 UI 가 들어갈 공간
    public void Push_Hp(Image _obj)
    {
        _obj.gameObject.SetActive(false);

        _obj.transform.SetParent(hpCanvas);

        hp_case.Add(_obj);
    }
    // 배열에서 일반 몬스터 빼는 메소드
    public Enemy Pop_Enemy()
    {
        // Returns the first inactive regular enemy without activating it or removing it from the
        // list, or null if every enemy is active. The caller has to activate it; otherwise
        // repeated calls return the same enemy.
        for(int i = 0; i<enemy_case.Count; i++)
        {
            // 인디케이터가 켜지지 안았을떄 뺀다.                                        
            if (enemy_case[i].gameObject.activeInHierarchy == false)
            {
                return enemy_case[i];
            }
        }
        return null;
    }
    // 배열에서 손상 몬스터 빼는 메소드    
    public Enemy Pop_EnemyCommander()
    {
        for (int i = 0; i < enemyCommander_case.Count; i++)
        {
            // 인디케이터가 켜지지 안았을떄 뺀다.                                        
            if (enemyCommander_case[i].gameObject.activeInHierarchy == false)
            {
                return enemyCommander_case[i];
            }
        }
        return null;
    }

}
