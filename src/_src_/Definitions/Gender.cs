namespace Game
{
    //! used to specify which collection of files to use.
    public enum Gender
    {
        //! Male.
        Male,
        //! Female.
        Female,
        //! number of values.
        Count,
    }
}
