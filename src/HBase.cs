/*
 * Base for map extensions; stores the HLHexagonMap they act on.
 */
using UnityEngine;

public class HBase
{
    protected HLHexagonMap _HexagonMap;
    public HBase(HLHexagonMap map)
    {
        _HexagonMap = map;
    }
}
