using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 聊天检查表 (客户端不读其内容)。
/// </summary>
[System.Serializable]
public class ConfChatCheckTemplate
{
}
