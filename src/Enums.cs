// 서브 캐논(비행기) 종류. 0~11이 12개의 비행기, NONE_END는 빈 슬롯
public enum ESUBCANNON
{
    NORMAL,
    SPLASH,
    GUIDE,
    STRAIGHT,
    ROTATE,
    RUSH,
    V,
    SHIELD,
    BARRIER,
    LASER,
    SATELLITE,
    THUNDER,
    NONE_END
}

// 적 종류
public enum EENEMYTYPE
{
    NORMAL,
    WORM,
    FOLLOW,
    SCALE,
    SHOOT
}

// 맵 오브젝트 위치
public enum EMAPTYPE
{
    MIDDLE,
    SIDE
}

// 리워드 영상 보상 종류
public enum REWAREDTYPE
{
    COIN,
    RESPAWN
}
