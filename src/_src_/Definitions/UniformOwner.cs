namespace Game
{
    //! which team a uniform of the team's uniform list is made for: the first two are the home and away uniforms, alternates follow.
    public enum UniformOwner
    {
        //! Home uniform.
        Home,
        //! Away uniform.
        Away,
    }
}
