using UnityEngine;

public enum Gender
{
    UNKNOW = 0, //未知
    MALE = 1,   //男性
    FEMALE = 2, //女性
}

/// <summary>
/// Values 6 to 10 are unused. TYPE1 to TYPE10 take 11 to 20.
/// </summary>
public enum  AccountType
{
    ANONYMOUS = 0,  //匿名
    REGISTERED = 1, //已注册
    SINA_WEIBO = 2, //新浪微博
    QQ = 3,         //腾讯QQ
    QQ_WEIBO = 4,   //QQ微博
    ND91  = 5,      //91账户
	TYPE1 = 11,
  	TYPE2 = 12,
 	TYPE3 = 13,
	TYPE4 = 14,
	TYPE5 = 15,
	TYPE6 = 16,
	TYPE7 = 17,
	TYPE8 = 18,
	TYPE9 = 19,
	TYPE10 = 20,
};
