/*
 * Sets up the tutorial stage. Awake adjusts boss collisions and clears leader and mercenary picks.
 * Start spawns gold, one enemy and a rescue squad at fixed spots. EndTuto records the tutorial as
 * done and saves.
 */
using UnityEngine;

public class TutorialPlay : MonoBehaviour
{
    public RescueManager rescueManager;
    public BigGoldBar bigGoldBar;

    public CreateEnemy createEnemy;

    private UnitManager unitManager;

    private void Awake()
    {
        // Boss-layer bodies pass through the ground, object, shield and body-part layers and
        // through each other.
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Ground);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.OBJ);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Shield);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Head);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Foot);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Hand);
        Physics2D.IgnoreLayerCollision((int)LayerNumber.Boss, (int)LayerNumber.Boss);
        Singleton<GameInfo>._instence.attendLeader[0] = 0;
        // Leader slot 0 takes leader 0 and slot 1 is left empty as -1. Every mercenary choice is
        // cleared to -1 as well.
        Singleton<GameInfo>._instence.attendLeader[1] = -1;

        for (int i = 0; i < Singleton<GameInfo>._instence.mercenaryChoiceinfo.Length; i++)
        {
            Singleton<GameInfo>._instence.mercenaryChoiceinfo[i].type = -1;
        }
    }

    private void Start ()
    {
        CreateGold();
        CreateEnemy();
        CreateRescueMember();
    }

    private void CreateGold()
    {
        this.rescueManager.rescuePool.CreateGoldbar(2, new Vector3(10.4f, 3f, 0));
        this.bigGoldBar.goldBar.RemoveAt(0);
        this.bigGoldBar.transform.GetChild(0).gameObject.SetActive(false);
        this.bigGoldBar.SetSize(2);
    }

    private void CreateEnemy()
    {
        this.createEnemy.enemyPool.Enemy_CreateM(1, 0);

        Enemy enemy = this.createEnemy.enemyPool.Pop_Enemy();

        // Pop_Enemy may return null, in which case nothing else is set up.
        if (enemy == null)
            return;

        enemy.SetMoney(3);
        enemy.SetData(Singleton<DataManager>._instence.unitDatas[(int)enemy.CharacterType]);
        enemy.SetLevel(1);
        // Random.Range with int arguments excludes the upper bound, so the second argument is 0 or
        // 1.
        enemy.SetEnemy(new Vector3(7.4f, 3, 0), Random.Range(0, 2));
        
        // The enemy joins both unit lists and targets the player list, and playGame is set only
        // after it is active.
        Singleton<UnitManager>._instence.enemys.Add(enemy);//적 unitManager의 리스트에 추가
        Singleton<UnitManager>._instence.character.Add(enemy);//적 unitManager의 리스트에 추가
        enemy.adversary = Singleton<UnitManager>._instence.players;
        enemy.kind = 0;
        enemy.gameObject.SetActive(true);

        enemy.playGame = true;
    }

    private void CreateRescueMember()
    {
        this.rescueManager.CreateRescueSqud(6, new Vector3(0.6f, 4, 0), 1);

        rescueManager.OnRescue();
    }

    public void EndTuto()
    {
        // Resets missionInfo[0], clears the first custom slot's use flag and marks event slot 0
        // seen, then saves both event and custom data for the current slot.
        Singleton<GameInfo>._instence.missionInfo[0] = 0;
        Singleton<UserData>._instence.customerData.cmData[0].use = false;
        Singleton<UserData>._instence.eventScene[0].event_Scene = true;
        Singleton<UserData>._instence.SaveEvent(Singleton<GameInfo>._instence.currentGameInfo);
        Singleton<UserData>._instence.SaveCustom(Singleton<GameInfo>._instence.currentGameInfo);
    }
}
