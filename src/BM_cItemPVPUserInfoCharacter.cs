/*
 * Reusable cell data whose only member is its Index.
 */
using System;
using UnityEngine;

public class BM_cItemPVPUserInfoCharacter : IReuseCellData {
    public int Index { get; set; }
}
