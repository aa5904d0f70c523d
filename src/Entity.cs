/// The kinds of fighters whose weapons GlobalWeaponManager hands out; none means "use the inspector's weapons".
public enum Entity
{
    none = 0,
    Skeleton
}
