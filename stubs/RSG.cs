// Stand-in for the RSG promise library, which the node scripts import but never call.
namespace RSG { }
