#if _TEST_SERVICE
using System;
using MiveRel.DTO;
using MiveRel.DTO.VirtualVolume;
using MiveRel.Utils.Smi;

namespace MiveRel.ClusterService
{
    class SwClusterDatastoreData_Debug : DtoDatastore
    {
        private const string DatastoreSettings = @"<?xml version=""1.0""?>
                <DatastoreSettings>
                  <DeviceConfig>

                    <NodeHostName>127.0.0.1</NodeHostName>
                    <NodePortNumber>3261</NodePortNumber>
                    <NodeLogin>root</NodeLogin>
                    <NodePassword>PASSWORD_PLACEHOLDER</NodePassword>

                    <name>HA</name> 
                    <type>ImageFile</type> 
                    <firstNodeHostName>127.0.0.1</firstNodeHostName>
                    <firstNodePortNumber>3261</firstNodePortNumber>
                    <firstNodeUserName>root</firstNodeUserName>
                    <firstNodePassword>PASSWORD_PLACEHOLDER</firstNodePassword>
                    <secondNodeHostName>192.168.1.181</secondNodeHostName>
                    <secondNodePortNumber>3261</secondNodePortNumber>
                    <secondNodeUserName>root</secondNodeUserName>
                    <secondNodePassword>PASSWORD_PLACEHOLDER</secondNodePassword> 
                    <firstNodeAutoSynchEnabled>1</firstNodeAutoSynchEnabled> 
                    <secondNodeAutoSynchEnabled>1</secondNodeAutoSynchEnabled> 
                    <firstNodeALUAOptimized>1</firstNodeALUAOptimized> 
                    <secondNodeALUAOptimized>1</secondNodeALUAOptimized> 
                    <firstNodeSyncInterface>#p2=10.10.10.2:3260</firstNodeSyncInterface> 
                    <firstNodeHBInterface>#p2=192.168.1.181:3260</firstNodeHBInterface> 
                    <secondNodeSyncInterface>#p1=10.10.10.1:3260</secondNodeSyncInterface> 
                    <secondNodeHBInterface>#p1=192.168.1.179:3260</secondNodeHBInterface> 
                    <syncSessionCount>4</syncSessionCount> 
                    <firstNodeAuthChapType>none</firstNodeAuthChapType> 
                    <firstNodeAuthChapLogin /> 
                    <firstNodeAuthChapPassword /> 
                    <firstNodeAuthMChapName /> 
                    <firstNodeAuthMChapSecret /> 
                    <secondNodeAuthChapType>none</secondNodeAuthChapType> 
                    <secondNodeAuthChapLogin /> 
                    <secondNodeAuthChapPassword /> 
                    <secondNodeAuthMChapName /> 
                    <secondNodeAuthMChapSecret /> 
                    <CacheSizeMB>64</CacheSizeMB> 
                    <CacheMode>wb</CacheMode> 
                    <InitializationMethod>NotSynchronize</InitializationMethod> 
                  </DeviceConfig>
                </DatastoreSettings>
                ";


        public SwClusterDatastoreData_Debug()
        {
            Uid = Guid.NewGuid().ToString();
            Name = "MyDatastore";
            Size = 1024;
        }
    }
}
#endif
