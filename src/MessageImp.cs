public class MessageImp
{
    public class DIE_MAN : GameEvent<Man> { }
    public class GAME_FINISH : GameEvent { }
    public class GAME_RELIVE : GameEvent { }
    public class COUNT_DOWN_FINISH : GameEvent { }
    public class UNLOCK_ALL_CHARACTER : GameEvent { }
    public class COIN_UPDATED : GameEvent { }
    public class PAUSE : GameEvent { }
    public class UNPAUSE : GameEvent { }
}
