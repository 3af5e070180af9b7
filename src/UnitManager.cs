/*
 * Holds shared lists of the units and places in a stage. The lists are created once in the
 * constructor and emptied, not replaced, by ClearList. PlayGame pushes one on/off flag to every
 * character and boss. GetClosePlayerObject searches players for the nearest ally.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitManager : Singleton<UnitManager>
{
    
    public List<NewCharaterBase> character;
    public List<BossBase> boss;
    
    public List<UnitBase> players;
    public List<UnitBase> enemys;
    public List<UnitBase> rescueMember;

    public List<Transform> attributes;
    public List<Transform> schanzes;

    public UnitManager()
    {
        character = new List<NewCharaterBase>();
        boss = new List<BossBase>();

        players = new List<UnitBase>();
        enemys = new List<UnitBase>();
        rescueMember = new List<UnitBase>();
        attributes = new List<Transform>();
        schanzes = new List<Transform>();
       
    }

    /// <summary>
    /// Clears in place, so other code holding these list references sees them empty.
    /// </summary>
    public void ClearList()
    {
        character.Clear();
        boss.Clear();
        players.Clear();
        enemys.Clear();
        rescueMember.Clear();
        attributes.Clear();
        schanzes.Clear();
    }

    public void PlayGame(bool on)
    {
        if(character != null)
        {
            for (int i = 0; i < character.Count; i++)
            {
                character[i].playGame = on;
            }
        }
        if(boss != null)
        {
            for (int i = 0; i < boss.Count; i++)
            {
                boss[i].playGame = on;
            }
        }
        
    }

    /// <summary>
    /// Picks the nearest other player. Only units closer than 100 units that are alive and not
    /// being rescued count. With no match it falls back to players[0], which may be the caller
    /// itself. players must not be empty.
    /// </summary>
    public NewCharaterBase GetClosePlayerObject(UnitBase unitBase)
    {
        int closestIndex = 0;
        // The starting distance acts as the cut-off. For example, allies at 30 (dead), 55 and 120
        // give the one at 55, while allies only at 120 give players[0].
        float distance = 100.0f;

        for (int i = 0; i < players.Count; i++)
        {
            if (players[i] != unitBase)
            {
                float _distance = Vector2.Distance(players[i].transform.position, unitBase.transform.position);

                if (_distance < distance && players[i].Life.activeSelf && !players[i].rescueOn)
                {
                    distance = _distance;
                    closestIndex = i;
                }
            }
        }

        // The cast throws InvalidCastException when the chosen entry is a UnitBase that is not a
        // NewCharaterBase.
        return (NewCharaterBase)players[closestIndex];
    }
}
