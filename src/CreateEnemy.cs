/*
 * Spawns pooled enemies around this object and registers them with UnitManager. Awake sets size
 * once, from the world size of the current city. Each public entry point asks EnemyPool to prepare
 * units, then pops, configures, places and activates them. The paths cover commanders, regular
 * enemies, single enemies at a given point, and MainEnemy with its huge HP. They differ in money,
 * spawn area and stats.
 */
using UnityEngine;

public class CreateEnemy : MonoBehaviour
{
    public EnemyPool enemyPool;
    private Vector3 randPosition;
    private float size;

    private void Awake()
    {
        // For example, worldSize 2000 gives 10, which is halved to 5 for the four listed mission
        // types.
        size = Singleton<UserData>._instence.worldDatas[Singleton<GameInfo>._instence.city].worldSize * 0.005f;
        if (Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MainBoss || Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.BigMonster || Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.Monsters || Singleton<GameInfo>._instence.missionInfo[0] == (int)Missions.MaterialSupply)
            size *= 0.5f;
    }
    public void CreatreEnemyC(int commanderCount, float level, int[] commanderIndexes)
    {
        enemyPool.Enemy_CreateC(commanderCount, commanderIndexes);
        for (int i = 0; i < commanderCount; i++)
            SpawnEnemyCommander(level);
    }

    public void CreatreEnemyM(int enemyCount, float level)
    {
        enemyPool.Enemy_CreateM(enemyCount);
        for (int i = 0; i < enemyCount; i++)
            SpawnEnemy(level);
    }
    /// <summary>
    /// When the pool has nothing to give, the spawn is skipped, so fewer enemies than requested can
    /// appear.
    /// </summary>
    private void SpawnEnemy(float level, bool play = false)
    {
        Enemy enemy = enemyPool.Pop_Enemy();

        if (enemy == null) return;
        enemy.mapSize = size;
        enemy.SetMoney(3);
        enemy.SetData(Singleton<DataManager>._instence.unitDatas[(int)enemy.CharacterType]);
        // Mathf.Round rounds .5 to the even number, so level 2.5 becomes 2 and level 3.5 becomes
        // 4.
        enemy.SetLevel((int)Mathf.Round(level));

        // x runs from pos.x − size + 3 to pos.x + size − 1, so with size 10 and x at 0 the range
        // is −7 to 9. After the 0.575 offset, y lies 3.075 to 11.375 above the position.
        randPosition.x = Random.Range(base.transform.position.x - this.size + 3, base.transform.position.x + this.size - 1);
        randPosition.y = Random.Range(base.transform.position.y + 2.5f, base.transform.position.y + 10.8f) + 0.575f;
        // The int overload of Random.Range leaves out the upper bound, so this passes 0 or 1.
        enemy.SetEnemy(randPosition, Random.Range(0, 2));
        enemy.Bar.gameObject.SetActive(true);
        Singleton<UnitManager>._instence.enemys.Add(enemy);
        Singleton<UnitManager>._instence.character.Add(enemy);
        enemy.adversary = Singleton<UnitManager>._instence.players;
        enemy.gameObject.SetActive(true);
        enemy.playGame = play;
    }

    public void SpawnEnemy(float level, Vector3 pt, bool play = false)
    {
        enemyPool.Enemy_CreateM(1);
        Enemy enemy = enemyPool.Pop_Enemy();
        if (enemy == null) return;
        enemy.mapSize = size;
        enemy.SetMoney(3);
        enemy.SetData(Singleton<DataManager>._instence.unitDatas[(int)enemy.CharacterType]);
        enemy.SetLevel((int)Mathf.Round(level)); 

        enemy.SetEnemy(pt, Random.Range(0, 2));
        enemy.ResetFade();
        // The Contains check stops an enemy that is already in the lists from being added a second
        // time.
        if (!Singleton<UnitManager>._instence.enemys.Contains(enemy))
        {
            Singleton<UnitManager>._instence.enemys.Add(enemy);
            Singleton<UnitManager>._instence.character.Add(enemy);
        }
        enemy.adversary = Singleton<UnitManager>._instence.players;
        enemy.gameObject.SetActive(true);
        enemy.DamageCheck(0, base.transform.position);
        enemy.playGame = play;
    }

    private void SpawnEnemyCommander(float level, bool play = false)
    {
        Enemy enemy = enemyPool.Pop_EnemyCommander();
        if (enemy == null) return;
        // BIGTONY always spawns at level 1, whatever level is passed in.
        if (enemy.CharacterType == CharacterType.BIGTONY)
            level = 1;
        enemy.mapSize = size;
        enemy.SetMoney(50);
        enemy.SetData(Singleton<DataManager>._instence.unitDatas[(int)enemy.CharacterType]);
        enemy.SetLevel((int)Mathf.Round(level));
        enemy.Bar.gameObject.SetActive(true);
        // Unlike regular enemies, x here is absolute, from 0 up to 90% of size, not an offset from
        // this object.
        randPosition.x = Random.Range(0, size * 0.9f);
        randPosition.y = Random.Range(base.transform.position.y + 2.5f, base.transform.position.y + 5.0f) + 0.575f;
        enemy.SetEnemy(randPosition, Random.Range(0, 2));
        Singleton<UnitManager>._instence.enemys.Add(enemy);
        Singleton<UnitManager>._instence.character.Add(enemy);
        enemy.adversary = Singleton<UnitManager>._instence.players;
        enemy.gameObject.SetActive(true);
        enemy.playGame = play;
    }

    public void MainEnemyM(int enemyCount, float level)
    {
        enemyPool.Enemy_CreateM(enemyCount);
        for (int i = 0; i < enemyCount; i++)
            MainEnemy(level);
    }
    private void MainEnemy(float level, bool play = false)
    {
        Enemy enemy = enemyPool.Pop_Enemy();
        if (enemy == null) return;
        // This path activates the enemy before SetData, unlike the other spawn paths.
        enemy.gameObject.SetActive(true);
        enemy.mapSize = size;
        enemy.SetMoney(3);
        enemy.SetData(Singleton<DataManager>._instence.unitDatas[(int)enemy.CharacterType]);
        enemy.SetLevel((int)Mathf.Round(level));

        randPosition.x = Random.Range(base.transform.position.x - this.size + 3, base.transform.position.x + this.size - 1);
        randPosition.y = Random.Range(base.transform.position.y + 2.5f, base.transform.position.y + 10.8f) + 0.575f;
        enemy.SetEnemy(randPosition, Random.Range(0, 2));
        Singleton<UnitManager>._instence.enemys.Add(enemy);
        Singleton<UnitManager>._instence.character.Add(enemy);
        enemy.adversary = Singleton<UnitManager>._instence.players;
        enemy.playGame = play;
        // These stat overrides are the last writes in this method, made after SetData and
        // SetLevel.
        enemy.Data.maxHp = 9999990f;
        enemy.HP = 9999990f;
        enemy.Data.maxDamage = 3;
        enemy.Data.minDamage = 1;
    }

}
