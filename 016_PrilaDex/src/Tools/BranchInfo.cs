namespace PrilaDex.Tools
{
  public sealed class BranchInfo : FourElementContainer<int, string, string, string>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="BranchInfo"/> class.
    /// </summary>
    /// <param name="hundredsOffset">The hundreds offset.</param>
    /// <param name="branchName">Name of the branch.</param>
    /// <param name="tfsInfo">The TFS info.</param>
    /// <param name="appTitle"></param>
    public BranchInfo(int hundredsOffset, string branchName, string tfsInfo, string appTitle)
      : base(hundredsOffset, branchName, tfsInfo, appTitle)
    {
    }

    /// <summary>
    /// Gets the offsett.
    /// </summary>
    /// <value>The offsett.</value>
    public int Offsett
    {
      get { return this.Param1; }
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
      get { return this.Param2; }
    }

    /// <summary>
    /// Gets the TFS.
    /// </summary>
    /// <value>The TFS.</value>
    public string Tfs
    {
      get { return this.Param3; }
    }

    /// <summary>
    /// Gets the title.
    /// </summary>
    /// <value>The title</value>
    public string Title
    {
      get { return this.Param4; }
    }
  }
}
