/*
 * Steers an AI character each frame: it picks the nearest visible adversary within view range,
 * tests whether that target is in front and within firing range, and chooses a horizontal spot
 * near the target to move toward, picking a new one at random intervals. It also makes periodic
 * random rolls to call SetJump when schanze objects ahead, nearby bullets with a given tag, or
 * attribute objects are close. AIStart must run before FindObj and FindOBJ, because it fills the
 * schanzes and attributes lists from UnitManager and sets the ranges, delays and chances.
 * FindEnemy and callers of MyTriggerEnter set charObj, and the targeting methods read it, so they
 * need a target assigned first. Range settings are in hundredths of a world unit and are
 * multiplied by 0.01 before use.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIFunction : NewCharaterBase
{
    public UnitBase charObj;

    /// <summary>
    /// viewDis is the search radius in world units. lookDis holds the smallest horizontal distance
    /// found so far in FindEnemy, with -1 meaning none has been found yet.
    /// </summary>
    private float viewDis, targetDis, lookDis;
    /// <summary>
    /// TargetDis counts the target as in front only when dot3 is greater than innerVector.
    /// </summary>
    public float innerVector, dot;
    private float angle, angleBullet;
    public Vector3 bestPosition;
    private Vector3 bestDir;

    /// <summary>
    /// These are in hundredths of a world unit, so schanzeDis 200 becomes 2 units once multiplied
    /// by 0.01.
    /// </summary>
    private float schanzeDis, bulletDis, objDis;
    private float s_dis, o_dis;
    public float b_dis;
    private float s_rand, b_rand, o_rand;
    private float s_chance;
    public float b_chance, o_chance;
    private float s_delay, o_dealy;
    public float b_delay;
    private float s_delayTime, o_delayTime;
    public float b_delayTime;

    public bool hitMe;


    List<Transform> attributes, schanzes;
    public void AIStart()
    {
        angle = 90;
        schanzeDis = 200;
        bulletDis = 50;
        objDis = 50;

        s_delayTime = 0.5f;
        b_delayTime = 0.5f;
        o_delayTime = 0.5f;

        // Integer Random.Range(1, 100) returns 1 to 99, so b_chance 2 passes only on a roll of 1,
        // and o_chance 70 passes on rolls 1 to 69.
        b_chance = 2;
        o_chance = 70;
        if (typeOfGun == TypeOfGun.SNIPERRIFLE)
        {
            o_chance = 20;
        }

        // For example, a bulletDistance of 500 gives 500 * 0.01 * 1.3 + 1 = 7.5 units, which is
        // wider than the 5-unit firing range TargetDis uses.
        viewDis = Data.bulletDistance * 0.01f * 1.3f + 1f;

        attributes = Singleton<UnitManager>._instence.attributes;
        schanzes = Singleton<UnitManager>._instence.schanzes;
    }

    

    public void FIndEnemy(LayerMask charLayer)
    {
        int inRangeCount = 0;
        lookDis = -1;
        // The radius is recomputed on every call, so a change to Data.bulletDistance takes effect
        // on the next search.
        viewDis = Data.bulletDistance * 0.01f * 1.3f + 1f;
     
        for (int i = 0; i < adversary.Count; i++)//적 찾기
        {
            
                if (Vector2.Distance(adversary[i].transform.position, transform.position) < viewDis)
                {

                    inRangeCount++;
                    // Candidates are filtered by straight-line distance but ranked only by
                    // horizontal gap.
                    targetDis = Mathf.Abs(adversary[i].transform.position.x - transform.position.x);

                    if (targetDis < lookDis || lookDis == -1)
                    {
                        // An adversary is chosen only if its child at index 1 is active. TargetDis
                        // treats that same child being inactive as losing the target.
                        if (adversary[i].transform.GetChild(1).gameObject.activeSelf)
                        {    
                            lookDis = targetDis;
                            charObj = adversary[i];

                            SetTargetOn(true);
                        }
                    }
                }
        }

        // The target is cleared only when no adversary is within range and the last TargetDis
        // check failed.
        if (inRangeCount == 0 && !targetCheck)
        {
            SetTargetOn(false);
        }
    }

    public void CheckEnemy()
    {
        // charObj must already be assigned, or this line throws.
        if (!charObj.gameObject.activeInHierarchy)
        {
            SetTargetOn(false);
        }
    }

    public void FindObj(string _bullet)
    {
        #region 슈란체

        foreach (Transform item in schanzes)
        {
            // A positive dot product means the schanze lies on the side transform.right points to.
            schanzeDot = Vector2.Dot((item.position - transform.position).normalized, transform.right);
            if (schanzeDot > 0)
            {
                if (item.transform.CompareTag("Schanze"))
                {
                    s_dis = Mathf.Abs(item.transform.position.x - transform.position.x);
                    // The schanze must be within 2 units horizontally and between 0.1 below and
                    // 0.65 above this character.
                    if (s_dis <= schanzeDis * 0.01f && item.transform.position.y > transform.position.y - 0.1f && item.transform.position.y < transform.position.y + 0.65f)
                    {
                        // One timer serves every qualifying schanze, so two schanzes in range make
                        // it fill twice as fast.
                        s_delay += Time.deltaTime;
                        if (s_delay > s_delayTime)
                        {
                            s_rand = Random.Range(1, 100);
                            // The chance rises as the distance falls. At s_dis 0.5 it is (200 -
                            // 50) * 0.005 * 100 = 75, and at the 2-unit edge it is 0.
                            s_chance = (schanzeDis - (s_dis * 100)) * 0.005f * 100f; //슈란체 확률
                            if (s_rand < s_chance)
                            {
                                SetJump();
                            }
                            s_delay = 0;
                            // Float Random.Range includes both ends, so the next wait is anywhere
                            // from 0.5 to 1 second.
                            s_delayTime = Random.Range(0.5f, 1f);
                        }
                    }
                }
            }
        }
        #endregion

        #region 총알
        // The overlap uses the full view radius on attackLayer, and the tag check below narrows
        // the hits down to the requested bullet tag.
        Collider2D[] coliider = Physics2D.OverlapCircleAll(transform.position, viewDis, attackLayer);


        foreach (Collider2D item in coliider)
        {
            if (item.transform.CompareTag(_bullet))
            {
                b_dis = Mathf.Abs(item.transform.position.x - transform.position.x);
                // The horizontal threshold here is 0.5 units.
                if (b_dis <= bulletDis * 0.01f)
                {
                    b_delay += Time.deltaTime;
                    if (b_delay > b_delayTime)
                    {
                        b_rand = Random.Range(1, 100);
                        if (b_rand < b_chance)
                        {
                            SetJump();
                        }
                        b_delay = 0;
                        b_delayTime = Random.Range(0.5f, 1f);
                    }
                }
            }
        }
        #endregion


        // FindObj always finishes with the attribute check.
        FindOBJ();
    }

    public void FindOBJ()
    {
        #region 오브젝트
        for (int i = 0; i < attributes.Count; i++)
        {
            if (attributes[i].transform.CompareTag("Attribute"))
            {
                o_dis = Mathf.Abs(attributes[i].transform.position.x - transform.position.x);
                // The horizontal threshold here is 0.5 + 0.05 = 0.55 units.
                if (o_dis <= objDis * 0.01f + 0.05f)
                {
                    o_dealy += Time.deltaTime;
                    if (o_dealy > o_delayTime)
                    {
                        o_rand = Random.Range(1, 100);
                        if (o_rand < o_chance)
                        {
                            SetJump();
                        }
                        o_dealy = 0;
                        o_delayTime = Random.Range(0.5f, 1f);

                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Restores the same object-jump chance that AIStart sets.
    /// </summary>
    public void SetOBJChance()
    {
        o_chance = 70;
        if (typeOfGun == TypeOfGun.SNIPERRIFLE)
        {
            o_chance = 20;
        }
    }

    float randBestPositionTime, randTime;

    public void SetBestAttackPosition()//랜덤한 벡터 설정
    {
        // Integer Random.Range(1, 3) yields 1 or 2, so a new spot is picked every one or two
        // seconds.
        randBestPositionTime = Random.Range(1, 3);

        // The offset keeps the sign of the direction from the target to this character, so the
        // spot stays on this character's side. If both are level, the sign is 0 and the spot sits
        // on the target's x.
        bestPosition.x = (transform.position - charObj.transform.position).normalized.x;//회피할 방향 설정

        if (bestPosition.x > 0)//회피의 방향이 양수
        {
            bestPosition.x = 1;
        }
        else if (bestPosition.x < 0)//회피의 방향이 음수
        {
            bestPosition.x = -1;
        }

        // With bulletDistance 500, the spot lands between 5 * 0.5 = 2.5 and 5 * 0.9 = 4.5 units
        // from the target.
        bestPosition.x *= Data.bulletDistance * 0.01f * (Random.Range(50f, 90f) * 0.01f);
        bestPosition = bestPosition + charObj.transform.position;

        // The movement direction is reduced to -1, 0 or 1 on x, and y is zeroed.
        dir = (bestPosition - transform.position).normalized;

        if (dir.x > 0)//회피의 방향이 양수
        {
            dir.x = 1;
        }
        else if (dir.x < 0)//회피의 방향이 음수
        {
            dir.x = -1;
        }
        dir.y = 0;
    }

    public float GetBestPosition()
    {
        return Mathf.Abs(bestPosition.x - transform.position.x);
    }


    private float schanzeDot;
    public float dot3;
    public bool TargetDis() //적 사거리 체크
    {
        // dot3 is the cosine of the angle between the facing direction and the direction to the
        // target.
        dot3 = Vector2.Dot((charObj.transform.position - transform.position).normalized, transform.right);

        if (dot3 > innerVector)//적 시야IF문
        {
            // The firing range is bulletDistance * 0.01, so 500 gives 5 units measured
            // horizontally.
            if (Mathf.Abs(charObj.transform.position.x - transform.position.x) < Data.bulletDistance * 0.01f)//적과의 거리 IF문
            {
                targetCheck = true;
            }
            else
            {
                targetCheck = false;
            }
        }
        else
        {
            targetCheck = false;
        }


        // This check runs after the range test and overrides it. It also clears hitMe, so the next
        // trigger hit chooses a new target.
        if (!charObj.transform.GetChild(1).gameObject.activeInHierarchy)//미확인 적 & 적이 숨었을때 IF문
        {
            seeCheck = false;
            targetCheck = false;
            hitMe = false;

        }
        return targetCheck;
    }

    /// <summary>
    /// Stops on reaching the chosen spot and resumes the old direction once it is more than 0.01
    /// away; with mayStandStill set, about 19 percent of repicks stand still.
    /// </summary>
    public void ReSetBestAttackPosition(bool mayStandStill = false)
    {
        //적 사거리 IF문
        if (GetBestPosition() < 0.01f && dir.x != 0)//적과 사거리가 0.01보다 작고 움직이고 있을 시
        {
            // The previous direction is saved so that movement can resume if the spot drifts away.
            previousDirX = dir.x;
            dir.x = 0; //dir 0으로 유지
        }
        else if (GetBestPosition() > 0.01f && dir.x == 0) // 적과 사거리가 0.01보다 크고 멈춰 있을 시
        {
            dir.x = previousDirX;
        }

        // When randTime passes the one- or two-second interval, a new spot is picked.
        randTime += Time.deltaTime;
        if (randTime > randBestPositionTime)
        {
            SetBestAttackPosition();
            randTime = 0;
            if(mayStandStill)
            {
                if(80 < Random.Range(1,100))
                {
                    // Zeroing previousDirX as well keeps the resume branch above from restarting
                    // movement.
                    dir = Vector2.zero;
                    previousDirX = 0;
                }
            }
        }
    }

    public Vector2 TargetDir()
    {
        return (charObj.transform.position - transform.position).normalized;
    }

    public float previousDirX;
    public void AngleCheck()
    {
        // Atan of dy/dx gives an angle between -90 and 90 degrees, so it does not show whether the
        // target is to the left or the right.
        angleBullet = Mathf.Atan((charObj.transform.position - transform.position).y / (charObj.transform.position - transform.position).x) * Mathf.Rad2Deg;

        SetAngle();

        SetGun(angleBullet);
    }
}
