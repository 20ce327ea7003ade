/*
 * Loads level configuration assets from Resources on demand, one asset per level number, and keeps
 * each loaded result in configMap so later requests for the same number skip the load. The asset
 * path is the fixed prefix with the number appended, so level 12 loads
 * "Data/Level/LevelBaseConfig12".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BCConfig;
namespace EvvaRo
{
    /// <summary>
    /// 关卡配置表管理
    /// </summary>
    public class LevelConfigMgr : CxSingleton<LevelConfigMgr>, IUnDestroyable
    {
        /// <summary>
        /// 路径
        /// </summary>
        private const string strLevelConfigHeadPath = "Data/Level/LevelBaseConfig";

        /// <summary>
        /// 配置表
        /// </summary>
        private Dictionary<int, LevelBaseConfig> configMap
                        = new Dictionary<int, LevelBaseConfig>();

        /// <summary>
        /// 通过关卡编号获取 配置表引用
        /// </summary>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public LevelBaseConfig GetLevelConfigByLevelIndex(int iIndex)
        {
            LevelBaseConfig config = null;

            //找到对应的配置表
            if (configMap.ContainsKey(iIndex))
            {
                configMap.TryGetValue(iIndex,out config);
            }
            else
            {
                UnityEngine.Object obj 
                = Resources.Load(strLevelConfigHeadPath + iIndex.ToString());
                // A missing asset is logged and nothing is cached, so the next request for that
                // number tries the load again.
                if (obj == null)
                {
                    Debug.Log(" levelbaseconfig null !!! 编号:" + iIndex);
                    return null;
                }
                config = obj as LevelBaseConfig;

                //首次记载存储下来
                configMap.Add(iIndex,config);

            }

            return config;
        }
    }
}
