// Миры карты уровней
public enum Worlds
{
    World01,
    World02,
    World03
}
