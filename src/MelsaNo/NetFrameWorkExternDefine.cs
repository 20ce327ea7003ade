/*
 * Defines the numeric codes the client shares with the HTTP server: message categories, SDK kinds,
 * SDK charge results and request status codes. The enums have no behavior. Their meaning rests on
 * matching the numbers the server uses, so changing any value breaks that agreement.
 */
namespace MelsaNo
{
    /// <summary>
    /// http通讯的相关定义
    /// </summary>
    /// 与服务器字段一致的消息ID；
    /// 其它客户端定义；
    #region
    public enum MsgType
    {
        /// <summary>
        /// Every value is explicit, and CMD_Hall and CMD_Battle sit next to each other at 260 and
        /// 261.
        /// </summary>
        Account = 100,
        Game    = 200,
        CMD_Hall    = 260,
        CMD_Battle = 261,
    };

    /// <summary>
    /// No member has value 0, so a default-initialised SF_SDKType field holds a value that matches
    /// none of the named kinds.
    /// </summary>
    public enum SF_SDKType
    {
        SDK_NONE        = 1,
        SDK_CAIKEYIFU = 2,
        SDK_IGAME           = 3,
    };
    /// <summary>
    /// Codes start at 1, so the default value 0 is not a named result.
    /// </summary>
    public enum SF_SDKChargeCode
    {
        SUCC            = 1,        //成功
        FAILED           = 2,        // 失败
        DELAY              = 3,        //延迟
        ORDERMULTI    = 4,        //订单重复
        NETWORKBUSY   = 5,        // 网络繁忙
    };

    ///http请求的错误码，最好保持与服务器一致
    public enum EStatusCode
    {
        /// <summary>
        /// Members without an explicit value count up by one from the last explicit one, so each
        /// block is a contiguous range: for example, ParameterError is 11 and SDKChargeVerifyError
        /// is 24.
        /// </summary>
        TIP_SERVER_ERROR_Success = 10,
        TIP_SERVER_ERROR_ParameterError,
        TIP_SERVER_ERROR_ClientVersionLow,
        TIP_SERVER_ERROR_SessionIdIsKick,
        TIP_SERVER_ERROR_ServerError,
        TIP_SERVER_ERROR_ServerPanic,
        TIP_SERVER_ERROR_RedisDataClash,
        TIP_SERVER_ERROR_AuthenticateRequired,
        TIP_SERVER_ERROR_MsgIdDuplex,
        TIP_SERVER_ERROR_ParamCheckError,
        TIP_SERVER_ERROR_ServerClosed,
        TIP_SERVER_ERROR_SqlOperaFail,
        TIP_SERVER_ERROR_SDKTypeError,
        TIP_SERVER_ERROR_SDKLoginVerifyError,
        TIP_SERVER_ERROR_SDKChargeVerifyError,
        /// <summary>
        /// The restart at 100 keeps this block fixed, so members added to the block above only
        /// collide once it reaches 100. This block runs to 109; LackOfToken's block runs 200–206
        /// and the arena block 300–305.
        /// </summary>
        TIP_SERVER_ERROR_AccountNotExit = 100,
        TIP_SERVER_ERROR_AccountDuplex,
        TIP_SERVER_ERROR_PwdError,
        TIP_SERVER_ERROR_PwdFormatError,
        TIP_SERVER_ERROR_AccountNotExitInRedis,
        TIP_SERVER_ERROR_NeedInputPsw,
        TIP_SERVER_ERROR_PswErrorCountMax,
        TIP_SERVER_ERROR_AccountHasExitInRedis,
        TIP_SERVER_ERROR_NickNameDuplex,
        TIP_SERVER_ERROR_NickNameUnPass,
        TIP_SERVER_ERROR_LackOfToken = 200,
        TIP_SERVER_ERROR_PropNumException,
        TIP_SERVER_ERROR_PropConfigNotExist,
        TIP_SERVER_ERROR_PropParamError,
        TIP_SERVER_ERROR_HeadPicIdNotExist,
        TIP_SERVER_ERROR_TodayIsSigned,
        TIP_SERVER_ERROR_ChargeTypeError,
        TIP_SERVER_ERROR_ArenaChallengeTimeNotEnough = 300,
        TIP_SERVER_ERROR_ArenaArrayNotExist,
        TIP_SERVER_ERROR_ArenaIsAccounting,
        TIP_SERVER_ERROR_ArenaWorldRankNotExist,
        TIP_SERVER_ERROR_BuyMatchTimesException,
        TIP_SERVER_ERROR_MatchPropNumException,
    }
	#endregion
}
