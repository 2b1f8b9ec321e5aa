#!/bin/bash
# The cluster operations with curl, against the cluster web service (SOAP 1.1, port 8811) of the
# service running in console mode on this machine (`cd bin/Debug/net48; mono MiveRelClusterService.exe --console`).
#   examples/cluster.sh
# It first resets the cluster state (everything stored is dropped), binds storage nodes at 127.0.0.1 (ports
# 3261, 3262 and 3263: the storage server stand-in answers on this machine's own addresses) and prints each
# answer (long ones cut at 600 characters). A refused operation answers with a SOAP fault.
CS=http://127.0.0.1:8811/miverel/services/clusterService
DTO='xmlns:a="http://schemas.datacontract.org/2004/07/MiveRel.DTO"'
ARRAYS='xmlns:b="http://schemas.microsoft.com/2003/10/Serialization/Arrays"'
THICK=4e19f23a-0a84-486c-a516-df96140c7000        # built-in profile SingleNodeThickProvisioned: an image file device
TWO_NODES=4e19f23a-0a84-486c-a516-df96140c8000    # built-in profile TwoNodeSyncReplication: an HA device on two nodes

# cs OPERATION 'PARAMETERS AS XML'
cs() {
    curl -s -H 'Content-Type: text/xml; charset=utf-8' -H "SOAPAction: \"http://tempuri.org/ISwClusterService/$1\"" \
        --data "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><$1 xmlns=\"http://tempuri.org/\">$2</$1></s:Body></s:Envelope>" $CS
}
# The text of the first element with this local name
value() { grep -o "<\([A-Za-z0-9]*:\)\?$1\( [^>]*\)\?>[^<]*" | head -1 | sed 's/.*>//'; }
# show TITLE OPERATION 'PARAMETERS AS XML': prints the answer's body without namespace declarations and keeps
# the answer in $ANSWER
show() {
    echo; echo "== $1"; ANSWER=$(cs "$2" "$3")
    echo "$ANSWER" | sed -e 's/.*<s:Body>//' -e 's/<\/s:Body>.*//' -e 's/ xmlns\(:[a-z0-9]*\)\?="[^"]*"//g' | cut -c1-600
}
parameter() { echo "<a:DtoParameter><a:Name>$1</a:Name><a:Value>$2</a:Value></a:DtoParameter>"; }

show "ResetClusterState" ResetClusterState ''

show "CreateCluster" CreateCluster '<name>cluster1</name><login>admin</login><password>secret</password>'
CLUSTER=$(echo "$ANSWER" | value Uid)
show "CreateCluster again (refused: one cluster only)" CreateCluster '<name>cluster2</name><login>admin</login><password>secret</password>'
show "ValidateCredentials" ValidateCredentials "<authData $DTO><a:AuthType>Login</a:AuthType><a:Login>admin</a:Login><a:Password>secret</a:Password></authData>"

show "BindStorageNode" BindStorageNode '<name>node1</name><ipAddress>127.0.0.1</ipAddress><port>3261</port><login>admin</login><password>secret</password><description>storage node</description>'
NODE1=$(echo "$ANSWER" | value Uid)
NODE2=$(cs BindStorageNode '<name>node2</name><ipAddress>127.0.0.1</ipAddress><port>3262</port><login>admin</login><password>secret</password><description>second node</description>' | value Uid)
NODE3=$(cs BindStorageNode '<name>node3</name><ipAddress>127.0.0.1</ipAddress><port>3263</port><login>admin</login><password>secret</password><description>third node</description>' | value Uid)
show "UnbindStorageNode" UnbindStorageNode "<nodeUid>$NODE3</nodeUid>"

show "GetSupportedCapabilityDescriptors" GetSupportedCapabilityDescriptors ''
show "CreateCapabilityProfile" CreateCapabilityProfile '<name>thin</name><description>thin provisioned</description>'
CAPABILITIES=$(echo "$ANSWER" | value Uid)
show "AddCapabilityToCapabilityProfile" AddCapabilityToCapabilityProfile "<profileUid>$CAPABILITIES</profileUid><capabilityUid>spaceEfficiency</capabilityUid><capabilityConstraints $DTO>$(parameter spaceEfficiency ThinProvisioned)</capabilityConstraints>"
show "RemoveCapabilityFromCapabilityProfile" RemoveCapabilityFromCapabilityProfile "<profileUid>$CAPABILITIES</profileUid><capabilityUid>spaceEfficiency</capabilityUid>"

for STRATEGY in NoLoad LoadAllNetworkInterfaces LoadAllProtocolEndpoints LoadAllStorageSpaces LoadAll; do
    show "CreateStorageNodeProfile $STRATEGY" CreateStorageNodeProfile "<storageNodeUid>$NODE1</storageNodeUid><creationStrategy>$STRATEGY</creationStrategy><name>$STRATEGY</name><description>node profile</description>"
    [ $STRATEGY = NoLoad ] && EMPTY=$(echo "$ANSWER" | value Uid)
done
PROFILE1=$(echo "$ANSWER" | value Uid)
IQN=$(echo "$ANSWER" | value string)
show "AddProtocolEndpointToStorageNodeProfile" AddProtocolEndpointToStorageNodeProfile "<profileUid>$EMPTY</profileUid><targetIqn>$IQN</targetIqn>"
show "RemoveProtocolEndpointFromStorageNodeProfile" RemoveProtocolEndpointFromStorageNodeProfile "<profileUid>$EMPTY</profileUid><targetIqn>$IQN</targetIqn>"
show "AddNetworkInterfaceToStorageNodeProfile" AddNetworkInterfaceToStorageNodeProfile "<profileUid>$EMPTY</profileUid><ipAddress>127.0.0.1</ipAddress>"
show "SetStorageNodeProfileNetworkInterfaceUsage (the interface as address:port)" SetStorageNodeProfileNetworkInterfaceUsage "<profileUid>$EMPTY</profileUid><netAddress>127.0.0.1:3260</netAddress><usage>Control</usage>"
show "GetStorageNodeProfileNetworkInterfaces" GetStorageNodeProfileNetworkInterfaces "<profileUid>$EMPTY</profileUid>"
show "RemoveNetworkInterfaceFromStorageNodeProfile" RemoveNetworkInterfaceFromStorageNodeProfile "<profileUid>$EMPTY</profileUid><ipAddress>127.0.0.1</ipAddress>"

PROFILE2=$(cs CreateStorageNodeProfile "<storageNodeUid>$NODE2</storageNodeUid><creationStrategy>LoadAll</creationStrategy><name>node2</name><description></description>" | value Uid)
show "CreateDatastore" CreateDatastore "<name>datastore1</name><sizeInMb>10240</sizeInMb><storageNodeProfileUids $ARRAYS><b:string>$PROFILE1</b:string></storageNodeProfileUids><capabilityProfileUids $ARRAYS><b:string>$THICK</b:string><b:string>$TWO_NODES</b:string></capabilityProfileUids><description>datastore</description>"
DATASTORE=$(echo "$ANSWER" | value Uid)
show "AddStorageNodeProfileToDatastore" AddStorageNodeProfileToDatastore "<datastoreUid>$DATASTORE</datastoreUid><profileUid>$PROFILE2</profileUid>"
show "GetSpaceStatsForStorageResource" GetSpaceStatsForStorageResource "<containerId>$DATASTORE</containerId>"

show "CreateVirtualVolume (SingleNodeThickProvisioned)" CreateVirtualVolume "<name>volume1</name><sizeInMb>16</sizeInMb><type>Data</type><datastoreUid>$DATASTORE</datastoreUid><capabilityProfileUid>$THICK</capabilityProfileUid>"
VOLUME=$(echo "$ANSWER" | value Uid)
show "CreateVirtualVolume (TwoNodeSyncReplication)" CreateVirtualVolume "<name>volume2</name><sizeInMb>16</sizeInMb><type>Data</type><datastoreUid>$DATASTORE</datastoreUid><capabilityProfileUid>$TWO_NODES</capabilityProfileUid>"
HA_VOLUME=$(echo "$ANSWER" | value Uid)
show "GetVirtualVolume" GetVirtualVolume "<vvolId>$VOLUME</vvolId>"
show "BindVirtualVolume" BindVirtualVolume "<vvolId>$HA_VOLUME</vvolId>"
show "GetSpaceStatsForVirtualVolume" GetSpaceStatsForVirtualVolume "<vvolId $ARRAYS><b:string>$VOLUME</b:string><b:string>$HA_VOLUME</b:string></vvolId>"
show "UnbindVirtualVolume" UnbindVirtualVolume "<vvolId>$HA_VOLUME</vvolId>"
show "DeleteObject" DeleteObject "<objectUid>$HA_VOLUME</objectUid>"

show "UpdateMetadata" UpdateMetadata "<objectUid>$VOLUME</objectUid><metadata $DTO>$(parameter owner vm1)</metadata>"
show "GetMetadata" GetMetadata "<objectUid>$VOLUME</objectUid>"
show "GetVirtualVolumeUidsByMetadataConstraints" GetVirtualVolumeUidsByMetadataConstraints "<metadataConstraints $DTO>$(parameter owner vm1)</metadataConstraints>"
show "GetObjectInfo" GetObjectInfo "<objectUid>$VOLUME</objectUid>"
show "GetClusterObjects" GetClusterObjects ''

show "GetProtocolEndpoints" GetProtocolEndpoints ''

STATE=$(mktemp)
show "SaveClusterState" SaveClusterState "<file>$STATE</file>"
show "ResetClusterState" ResetClusterState ''
show "LoadClusterState" LoadClusterState "<file>$STATE</file>"
show "GetObjectInfo of the datastore after the load" GetObjectInfo "<objectUid>$DATASTORE</objectUid>"
rm -f $STATE

show "DeleteCluster" DeleteCluster "<guid>$CLUSTER</guid>"
