/*
 * Partial class whose shown part holds BossCallInterval entries in ids.
 */
using System;
using UnityEngine;


public partial class CommonBossThrowList
{
    public BossCallInterval[] ids;

}
