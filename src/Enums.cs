public enum GameState
{
    Play, GameOver, Account
}

/// <summary>
/// The animator parameter StateType: 0, 1 and 2 select FSM_Login, FSM_Game and FSM_Combat.
/// </summary>
public enum GameStateType
{
    Login, Game, Combat
}

public enum PlayerType
{
    Player, AI
}

public enum AIStateType
{
    forward, Chase, Die
}

public enum PlayerDirection
{
    None, Left, Right
}

public enum UIPanelType
{
    Main, Combat, Account, Award, Shop, Setting, Resurgence
}

/// <summary>
/// Sound numbers for AudioManager.PlaySound.
/// </summary>
public enum AudioSoundType
{
    Coin = 10
}

public enum AudioType
{
    Open_Close = 11
}

/// <summary>
/// Analytics codes.
/// </summary>
public enum ButtonName
{
    Share, MySelf = 12, ClickContinue
}

public enum AdsType
{
    Icon = 1
}

public enum ShowAdType
{
    LoseInterstitial, Wheel
}

namespace Module
{
    public enum PoolType
    {
        GameObject
    }
}
