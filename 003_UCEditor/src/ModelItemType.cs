namespace UCEditor
{
    /// <summary>
    /// The kind of model item a collision is about. Each value picks the pair of images
    /// (no collision, collision) at index value*2 in CollisionRecord's image list.
    /// </summary>
    public enum ModelItemType
    {
        Property = 0,
        Actor = 1,
        Package = 2,
        UseCase = 3,
        InitiatingActor = 4,
        OtherActor = 5,
        PrimaryPath = 6,
        AltPath = 7,
        Step = 8,
        GlossaryEntry = 9,
        NFRequirement = 10,
        AssocNFRequirement = 11,
        Class = 12,
        Attribute = 13,
        Association = 14
    }
}
