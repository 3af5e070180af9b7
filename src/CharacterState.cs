/*
 * Declares two enums: the states a character passes through, and every character type, including
 * the E_-prefixed ones.
 */
using UnityEngine;

public enum CurrentState
{
    IDLE, RUN, SHOOT, DIE, BESHOT, Death
}

public enum CharacterType
{
    MARK, KATE, DIN, SUJI, TUBE, NIA, RIFLEMAN, SWART, SNIPER, SCOUT, RANGER, MEDIC, TONY, AMILLY, JIN, TEONA, KAZ, ALLICE, E_RIFLEMAN, E_SWART, E_SNIPER, E_SCOUT, E_RANGER, E_MEDIC, BIGTONY
}
